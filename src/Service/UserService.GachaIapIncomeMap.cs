/*
 * Loads game configuration tables once from a database connection into cached dictionaries and
 * lists, and answers lookups for gacha costs, gem prices for rushing timers and recovering coins,
 * in-app store purchases, income settings and map action generation. Each cached property checks
 * its backing field for null, fills it from Connection.Table on first access and returns that same
 * instance afterwards, so later table changes are not seen. Several caches build on others: user
 * gacha and user store records are merged with their config rows, order lists are derived from
 * dictionaries, and purchases read the store cache, grant products, then save. Map actions flow
 * from chance rows through GenerateActionDict into CreateActionList, which draws instances from
 * MapActionLookupDict and UserMapActionDict; both start as empty dictionaries here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Melsatra.Data;
using LORVAFEN.Models;
using UnityEngine;

namespace LORVAFEN.Service
{
  public partial class UserService : IAchievementService, IArtifactService, IArtifactUpgradeService, IAuctionService,
    IAuctionHouseService, ICaretakerService, ICaretakerSkillService, IChallengeService, ICharacterService,
    ICheatService, ICloudService, System.ComponentModel.INotifyPropertyChanged, IDecorationService, IDialogueService,
    IFacebookInviteService, IGachaService,
    IGemRecoveryService, IGeneralConfigService, IIapService, IIapDataService, IIncomeService, IIncomeBonusVideoService,
    IMapActionService, IMapService, IMuseumUpgradeService, IPresentService, IRequestService, IScriptService,
    IStatService, ITapVisitorService, IThiefService, ITicketService, ITranslationService, ITrendService,
    ITutorialService, IUserDataService, IVisitorService
  {
    #region Gacha
    public Dictionary<int, UserGacha> UserGachaDictionary
    {
      get
      {
        if (_userGachaDictionary == null)
        {
          // Saved rows whose GachaId is not configured are dropped, and the rest are keyed by
          // GachaId; two saved rows with the same GachaId make ToDictionary throw.
          _userGachaDictionary = Connection.Table<UserGacha>().ToList().Where(x => GachaDictionary.ContainsKey(x.GachaId)).ToDictionary(x => x.GachaId);
          // Every configured gacha without a saved row gets a new record with zero attempts,
          // persisted with Create, and every entry is then linked to its Gacha config row.
          foreach (KeyValuePair<int, Gacha> pair in GachaDictionary)
          {
            if (!_userGachaDictionary.ContainsKey(pair.Key))
            {
              UserGacha userGacha = new UserGacha { Attempts = 0 };
              userGacha.Create();
              _userGachaDictionary[pair.Key] = userGacha;
            }

            _userGachaDictionary[pair.Key].Gacha = pair.Value;
          }
        }

        return _userGachaDictionary;
      }
    }

    /// <summary>
    /// Returns the first gacha, in dictionary enumeration order, whose currency and event both
    /// match; 0 means no match.
    /// </summary>
    public int GetGachaId(string currencyType, int eventId = 0)
    {
      foreach (Gacha gacha in GachaDictionary.Values)
      {
        if (gacha.CurrencyType == currencyType && gacha.EventId == eventId)
        {
          return gacha.GachaId;
        }
      }

      return 0;
    }

    public UserGacha GetUserGacha(int gachaId)
    {
      if (UserGachaDictionary.ContainsKey(gachaId))
      {
        return UserGachaDictionary[gachaId];
      }

      return null;
    }

    public List<UserGacha> GetUserGachaList()
    {
      return UserGachaDictionary.Values.ToList();
    }

    public GachaDuplicate GetGachaDuplicate(int rarity)
    {
      if (GachaDuplicateDict.ContainsKey(rarity))
      {
        return GachaDuplicateDict[rarity];
      }

      return null;
    }

    /// <summary>
    /// An exact GachaCount match wins; otherwise the result is the last entry, in list order, whose
    /// GachaCount is below attempts, falling back to the first entry. Example: counts [0, 10, 50]
    /// and attempts 30 give the 10 row; counts [10, 50] and attempts 5 give the 10 row as the
    /// fallback. Returns null for an unknown gachaId, and an empty list makes First throw.
    /// </summary>
    public GachaCost GetGachaCost(int gachaId, int attempts)
    {
      if (GachaCostDictionary.ContainsKey(gachaId))
      {
        GachaCost result = GachaCostDictionary[gachaId].First();
        for (int i = 0; i < GachaCostDictionary[gachaId].Count; i++)
        {
          GachaCost gachaCost = GachaCostDictionary[gachaId][i];
          if (gachaCost.GachaCount == attempts)
          {
            return gachaCost;
          }

          if (gachaCost.GachaCount < attempts)
          {
            result = gachaCost;
          }
        }

        return result;
      }

      return null;
    }
    #endregion

    #region GemRecovery
    public Dictionary<int, GemToTime> GemToTimeDictionary
    {
      get
      {
        if (_gemToTimeDictionary == null)
        {
          _gemToTimeDictionary = Connection.Table<GemToTime>().ToDictionary(x => x.GemToTimeId);
        }

        return _gemToTimeDictionary;
      }
    }

    public Dictionary<int, GemToCoin> GemToCoinDictionary
    {
      get
      {
        if (_gemToCoinDictionary == null)
        {
          // Keyed by ArtifactCount, so two rows with the same count make ToDictionary throw.
          _gemToCoinDictionary = Connection.Table<GemToCoin>().ToDictionary(x => x.ArtifactCount);
        }

        return _gemToCoinDictionary;
      }
    }

    public List<int> GemToTimeOrderList
    {
      get
      {
        if (_gemToTimeOrderList == null)
        {
          // IDs sorted by ascending Seconds so GetRushGemCost can scan tiers from the shortest.
          _gemToTimeOrderList = GemToTimeDictionary.Values.OrderBy(x => x.Seconds).Select(x => x.GemToTimeId).ToList();
        }

        return _gemToTimeOrderList;
      }
    }

    public List<int> GemToCoinOrderList
    {
      get
      {
        if (_gemToCoinOrderList == null)
        {
          _gemToCoinOrderList = GemToCoinDictionary.Values.OrderBy(x => x.ArtifactCount).Select(x => x.ArtifactCount).ToList();
        }

        return _gemToCoinOrderList;
      }
    }

    /// <summary>
    /// Returns the Gems of the first tier whose Seconds is at least remainTime, or the longest
    /// tier's Gems when remainTime exceeds them all, and 0 when there are no tiers. Example: tiers
    /// 60s→1 and 300s→5 give 1 for 30, 5 for 120 and 5 for 1000.
    /// </summary>
    public int GetRushGemCost(float remainTime)
    {
      int result = 0;

      for (int i = 0; i < GemToTimeOrderList.Count; i++)
      {
        GemToTime gemToTime = GemToTimeDictionary[GemToTimeOrderList[i]];
        result = gemToTime.Gems;

        if (remainTime <= gemToTime.Seconds)
        {
          break;
        }
      }

      return result;
    }

    /// <summary>
    /// Scans tiers by ascending ArtifactCount and stops at the first tier whose ArtifactCount is at
    /// least artifactCount, or at the last tier. The cost is recoverCoinAmount divided by that
    /// tier's CoinUnit, rounded up. Example: CoinUnit 100 and 250 coins give 2.5, which becomes 3.
    /// The division is done in decimal, so a zero CoinUnit throws.
    /// </summary>
    public int GetRecoverCoinGemCost(int artifactCount, long recoverCoinAmount)
    {
      int result = 0;
      for (int i = 0; i < GemToCoinOrderList.Count; i++)
      {
        int artifactQty = GemToCoinOrderList[i];
        result = Mathf.CeilToInt((float)((decimal)recoverCoinAmount / (decimal)GemToCoinDictionary[artifactQty].CoinUnit));

        if (artifactCount <= artifactQty)
        {
          break;
        }
      }

      return result;
    }
    #endregion

    #region GeneralConfig
    /// <summary>
    /// Takes only the first row of the table. If the table is empty the field stays null, and the
    /// config-backed properties below would throw when they read from it.
    /// </summary>
    private GeneralConfig GeneralConfig
    {
      get
      {
        if (_generalConfig == null)
        {
          IEnumerable<GeneralConfig> generalConfig = Connection.Table<GeneralConfig>();
          foreach (GeneralConfig item in generalConfig)
          {
            _generalConfig = item;
            break;
          }
        }
        return _generalConfig;
      }
    }

    /// <summary>
    /// Same first-row caching as GeneralConfig, applied to the auction settings.
    /// </summary>
    public AuctionConfig AuctionConfig
    {
      get
      {
         if (_AuctionConfig == null)
        {
          IEnumerable<AuctionConfig> auctionConfigs = Connection.Table<AuctionConfig>();
          foreach (AuctionConfig item in auctionConfigs)
          {
            _AuctionConfig = item;
            break;
          }
        }
        return _AuctionConfig;
      }
    }


    public int FacebookLoginReward
    {
      get { return GeneralConfig.FacebookLoginReward; }
    }
    #endregion

    #region Iap
    private Dictionary<int, IapStore> IapStoreDictionary
    {
      get
      {
        if (_iapStoreDictionary == null)
        {
          // Store rows are keyed by IapStoreId first, and each bundle row is then attached to its
          // store's BundleDetail. Bundle rows whose store is missing or has no BundleDetail are
          // skipped.
          _iapStoreDictionary = Connection.Table<IapStore>().ToDictionary(x => x.IapStoreId);

          IEnumerable<IapStoreBundle> bundles = Connection.Table<IapStoreBundle>();
          foreach (IapStoreBundle bundle in bundles)
          {
            // GetIapStore reads IapStoreDictionary again. The backing field is already assigned
            // above, so the getter returns it without reloading.
            IapStore iapStore = GetIapStore(bundle.IapStoreId);
            if (iapStore != null && iapStore.BundleDetail != null)
            {
              iapStore.BundleDetail.AddStoreProductBundle(bundle);
            }
          }
        }

        return _iapStoreDictionary;
      }
    }

    private Dictionary<int, UserIapStore> UserIapStoreDictionary
    {
      get
      {
        if (_userIapStoreDictionary == null)
        {
          // Saved purchase state is keyed by store id. Each bundle store without a saved row gets
          // a new record with its full BundleDuration and IsNew set, persisted with Create.
          _userIapStoreDictionary = Connection.Table<UserIapStore>().ToDictionary(x => x.IapStoreId);
          foreach (IapStore iapStore in IapStoreDictionary.Values)
          {
            if (iapStore.IsBundle())
            {
              if (!_userIapStoreDictionary.ContainsKey(iapStore.IapStoreId))
              {
                UserIapStore userIapStore = new UserIapStore
                {
                  IapStoreId = iapStore.IapStoreId,
                  Purchased = false,
                  RemainTime = iapStore.BundleDuration,
                  IsNew = true
                };
                userIapStore.Create();
                // The property getter returns the backing field assigned above, so this writes
                // into the same dictionary.
                UserIapStoreDictionary[userIapStore.IapStoreId] = userIapStore;
              }

              // Only bundle stores are linked back to their config row, so saved rows for other
              // stores keep whatever IapStore they loaded with.
              _userIapStoreDictionary[iapStore.IapStoreId].IapStore = iapStore;
            }
          }
        }

        return _userIapStoreDictionary;
      }
    }

    public Dictionary<int, ShopCoinBase> ShopCoinBaseDictionary
    {
      get
      {
        if (_shopCoinBaseDictionary == null)
        {
          _shopCoinBaseDictionary = Connection.Table<ShopCoinBase>().ToDictionary(x => x.UnlockArtifactCount);
        }

        return _shopCoinBaseDictionary;
      }
    }

    public Dictionary<long, IapCoinBase> IapCoinBaseDictionary
    {
      get
      {
        if (_IapCoinBaseDictionary == null)
        {
          _IapCoinBaseDictionary = Connection.Table<IapCoinBase>().ToDictionary(x => x.IncomePerSecond);
        }

        return _IapCoinBaseDictionary;
      }
    }

    public List<long> IapCoinBaseLookupList
    {
      get
      {
        if (_IapCoinBaseLookupList == null)
        {
          // Income thresholds sorted ascending for the floor lookup in GetIapCoinBase.
          _IapCoinBaseLookupList = IapCoinBaseDictionary.Keys.OrderBy(x => x).ToList();
        }

        return _IapCoinBaseLookupList;
      }
    }

    /// <summary>
    /// Uses an exact key when present, otherwise the key nearest by absolute difference. Because
    /// OrderBy is stable, ties go to whichever key the dictionary enumerates first. Example: keys
    /// 10 and 20 with input 15 are both 5 away. An empty table makes First throw.
    /// </summary>
    public ShopCoinBase GetShopCoinBase(int unlockArtifactCount)
    {
      if (ShopCoinBaseDictionary.ContainsKey(unlockArtifactCount))
      {
        return ShopCoinBaseDictionary[unlockArtifactCount];
      }
      else
      {
        int min = ShopCoinBaseDictionary.Keys.OrderBy(x => Math.Abs(x - unlockArtifactCount)).First();
        return ShopCoinBaseDictionary[min];
      }
    }

    /// <summary>
    /// Picks the largest threshold not above playerIncomeVariables, and falls back to the smallest
    /// threshold when the input is below all of them. Example: thresholds 0, 100 and 1000 with
    /// input 500 give 100. An empty table makes First throw.
    /// </summary>
    public IapCoinBase GetIapCoinBase(long playerIncomeVariables)
    {
      long lookup = IapCoinBaseLookupList.First();

      foreach (long incomePerSecond in IapCoinBaseLookupList)
      {
        if (playerIncomeVariables >= incomePerSecond)
        {
          lookup = incomePerSecond;
        }
        else
        {
          break;
        }
      }

      return IapCoinBaseDictionary[lookup];
    }

    public UserIapStore GetUserIapStore(int iapStoreId)
    {
      if (UserIapStoreDictionary.ContainsKey(iapStoreId))
      {
        return UserIapStoreDictionary[iapStoreId];
      }

      return null;
    }

    /// <summary>
    /// Counts down the offer timer of each unpurchased bundle that still has time left, clamps it
    /// at zero and saves the record. The first call that sees a record with IsNew set only clears
    /// the flag and subtracts nothing, so a fresh offer keeps its full duration for one tick.
    /// </summary>
    public void UpdateIap(float during)
    {
      foreach (KeyValuePair<int, UserIapStore> pair in UserIapStoreDictionary)
      {
        UserIapStore userIapStore = pair.Value;
        if (userIapStore != null && !userIapStore.Purchased && userIapStore.RemainTime > 0)
        {
          if (userIapStore.IsNew)
          {
            userIapStore.IsNew = false;
          }
          else
          {
            userIapStore.RemainTime -= during;
          }

          if (userIapStore.RemainTime < 0)
          {
            userIapStore.RemainTime = 0;
          }

          userIapStore.Save();
        }
      }
    }

    /// <summary>
    /// Elapsed time after a resume is applied through the same countdown as a regular update.
    /// </summary>
    public void ResumeIap(float during)
    {
      UpdateIap(during);
    }

    public IapStore GetIapStore(int iapStoreId)
    {
      if (IapStoreDictionary.ContainsKey(iapStoreId))
      {
        return IapStoreDictionary[iapStoreId];
      }

      return null;
    }

    /// <summary>
    /// Built once from the store keys; later calls return the same list instance.
    /// </summary>
    public List<int> GetAllIapDataId()
    {
      if (_allIapIdList == null)
      {
        _allIapIdList = new List<int>(IapStoreDictionary.Keys);
      }

      return _allIapIdList;
    }


    /// <summary>
    /// Store IDs sorted by ascending Sequence, cached after the first call.
    /// </summary>
    public List<int> GetStoreIapList()
    {
      if (_storeIapList == null)
      {
        _storeIapList = new List<int>(IapStoreDictionary.Values.OrderBy(x => x.Sequence).Select(x => x.IapStoreId));
      }

      return _storeIapList;
    }

    /// <summary>
    /// Marks the player as a payer, then grants either every item in the bundle or the single
    /// product, and saves UserData before CommitSave. A bundle record is marked purchased and its
    /// timer zeroed only if it was not already purchased. The bundle's items are granted on every
    /// call either way. GetIapStore returns null for unknown ids.
    /// </summary>
    public void PurchaseSuccess(int iapStoreId)
    {
      SetPayUser();
      IapStore iapStore = GetIapStore(iapStoreId);

      if (iapStore.IsBundle())
      {
        UserIapStore userIapStore = GetUserIapStore(iapStoreId);
        if (userIapStore != null && !userIapStore.Purchased)
        {
          userIapStore.Purchased = true;
          userIapStore.RemainTime = 0;
          userIapStore.Save();
        }


        for (int i = 0, length = iapStore.BundleDetail.StoreProductBundleCount; i < length; i++)
        {
          IapStoreBundle storeProductBundle = iapStore.BundleDetail.GetStoreProductBundle(i);
          if (storeProductBundle != null)
          {
            GainStoreProduct(storeProductBundle.ProductType, storeProductBundle.ActualAmount);
          }
        }

        UserData.Save();
      }
      else
      {
        GainStoreProduct(iapStore.ProductType, iapStore.ActualAmount);
        UserData.Save();
      }

      CommitSave();
    }


    /// <summary>
    /// Coin, Gem and Cash become a currency gain of amount. For Artifact, Decoration and Caretaker,
    /// amount is used as the item id and the item is marked owned and new. Any other product type
    /// is ignored.
    /// </summary>
    void GainStoreProduct(string productType, long amount)
    {
      switch (productType)
      {
        case "Coin":
        case "Gem":
        case "Cash":
          Currency currency = Common.GetCurrencyByString(productType);
          GainCurrency(currency, amount);
          break;
        case "Artifact":
          UserArtifact userArtifact = GetUserArtifact((int)amount);
          if (userArtifact != null)
          {
            userArtifact.IsDiscovered = true;
            userArtifact.IsNew = true;
            userArtifact.IsOwned = true;
            userArtifact.Save();
          }
          break;
        case "Decoration":
          UserDecoration userDecoration = GetUserDecoration((int)amount);
          if (userDecoration != null)
          {
            userDecoration.IsNew = true;
            userDecoration.IsOwned = true;
            userDecoration.Save();
          }
          break;
        case "Caretaker":
          UserCaretaker userCaretaker = GetUserCaretaker((int)amount);
          if (userCaretaker != null)
          {
            userCaretaker.IsNew = true;
            userCaretaker.IsOwned = true;
            userCaretaker.State = "Idle";
            userCaretaker.Save();
          }

          // Assigned even when the lookup returned null, so the trigger can be set to null.
          TriggerGainCaretaker = userCaretaker;
          break;
      }
    }

    /// <summary>
    /// The starter pack is the user store record for the configured StarterPackId, or null when no
    /// such record exists.
    /// </summary>
    public IStarterPack GetStartPack()
    {
      return GetUserIapStore(GeneralConfig.StarterPackId);
    }

    /// <summary>
    /// True only for a purchased record whose store is a non-consumable bundle.
    /// </summary>
    public bool IsBundlePurchased(int iapStoreId)
    {
      UserIapStore userIapStore = GetUserIapStore(iapStoreId);
      return userIapStore != null && userIapStore.Purchased && userIapStore.IapStore.IsBundle() && userIapStore.IapStore.IsNonConsumable;
    }

    /// <summary>
    /// The class implements IIapDataService itself, so it hands back this instance.
    /// </summary>
    public IIapDataService GetIapDataService()
    {
      return this;
    }
    #endregion

    #region Income
    public decimal ATrend
    {
      get { return GeneralConfig.ATrend; }
    }

    public int ALinearBase
    {
      get { return GeneralConfig.ALinearBase; }
    }

    public float APowerBase
    {
      get { return GeneralConfig.APowerBase; }
    }

    public decimal An
    {
      get { return GeneralConfig.An; }
    }

    public decimal Vn
    {
      get { return GeneralConfig.Vn; }
    }

    public float IncomeBonusVideoBuffMaxTime
    {
      get { return GeneralConfig.IncomeBonusVideoBuffMaxTime; }
    }

    public float IncomeBonusVideoBuffGainTime
    {
      get { return GeneralConfig.IncomeBonusVideoBuffGainTime; }
    }

    public decimal IncomeBonusVideoBuffMultiplier
    {
      get { return GeneralConfig.IncomeBonusVideoBuffMultiplier; }
    }

    /// <summary>
    /// Stored on UserData rather than the config row. The setter only assigns the value and does
    /// not save.
    /// </summary>
    public float IncomeBonusVideoBuffRemainTime
    {
      get
      {
        return UserData.IncomeBonusVideoBuffRemainTime;
      }

      set
      {
        UserData.IncomeBonusVideoBuffRemainTime = value;
      }
    }
    #endregion

    #region Map
    private Dictionary<string, List<int>> DecoToMapActionIdDict
    {
      get
      {
        if (_decoToMapActionIdDict == null)
        {
          // Groups MapAction rows by DecoType into lists of action IDs.
          _decoToMapActionIdDict = Connection.Table<MapAction>().GroupBy(x => x.DecoType)
            .ToDictionary(x => x.Key, x => x.Select(y => y.MapActionId).ToList());
        }

        return _decoToMapActionIdDict;
      }
    }

    public Dictionary<int, MapAction> MapActionDict
    {
      get
      {
        if (_mapActionDict == null)
        {
          // Each action parses its JSON after it is loaded. A failure is logged, but the action
          // stays in the dictionary.
          _mapActionDict = Connection.Table<MapAction>().ToDictionary(x => x.MapActionId);
          // The backing field is already set, so reading MapActionDict here returns it instead of
          // recursing.
          foreach (MapAction mapAction in MapActionDict.Values)
          {
            if (!mapAction.LoadJson())
            {
              Debug.LogError(string.Format("MapAction json load failed, ID: {0}", mapAction.MapActionId));
            }
          }
        }

        return _mapActionDict;
      }
    }

    private Dictionary<int, Dictionary<int, List<MapActionChance>>> MapActionChanceDict
    {
      get
      {
        if (_mapActionChanceDict == null)
        {
          // Builds a nested map of SetId, then MapActionId, then chance rows sorted by ascending
          // Count.
          _mapActionChanceDict = Connection.Table<MapActionChance>()
            .GroupBy(x => x.SetId).ToDictionary(x => x.Key,
              x => x.GroupBy(y => y.MapActionId).ToDictionary(y => y.Key, y => y.OrderBy(z => z.Count).ToList()));
        }

        return _mapActionChanceDict;
      }
    }

    public Dictionary<int, MapCharacterSlot> MapCharacterSlotDict
    {
      get
      {
        if (_mapCharacterSlotDict == null)
        {
          _mapCharacterSlotDict = Connection.Table<MapCharacterSlot>().ToDictionary(x => x.MapCharacterSlotId);
        }

        return _mapCharacterSlotDict;
      }
    }

    public Dictionary<int, List<MapActionChance>> GetMapActionChanceDict(int setId)
    {
      if (MapActionChanceDict.ContainsKey(setId))
      {
        return MapActionChanceDict[setId];
      }

      return null;
    }

    /// <summary>
    /// Returns the cached list itself, so a caller that changes it changes the cache. An unknown
    /// decoType gets a new empty list.
    /// </summary>
    public List<int> GetMapActionList(string decoType)
    {
      var result = new List<int>();

      if (DecoToMapActionIdDict.ContainsKey(decoType))
      {
        return DecoToMapActionIdDict[decoType];
      }

      return result;
    }

    public MapAction GetMapAction(int mapActionId)
    {
      if (MapActionDict.ContainsKey(mapActionId))
      {
        return MapActionDict[mapActionId];
      }

      return null;
    }

    /// <summary>
    /// Every chance row is an independent roll of Random.Range(0, 1) against its Chance, and each
    /// success adds one to that action's count. Example: two rows with chances 0.5 and 0.2 give
    /// that action 0, 1 or 2. Actions with no successes are left out, and an unknown setId gives an
    /// empty dictionary.
    /// </summary>
    public Dictionary<int, int> GenerateActionDict(int setId)
    {
      var result = new Dictionary<int, int>();

      if (MapActionChanceDict.ContainsKey(setId))
      {
        foreach (int id in MapActionChanceDict[setId].Keys)
        {
          foreach (MapActionChance chance in MapActionChanceDict[setId][id])
          {
            if (UnityEngine.Random.Range(0f, 1f) <= chance.Chance)
            {
              if (!result.ContainsKey(id))
              {
                result.Add(id, 0);
              }

              result[id]++;
            }
          }
        }
      }

      return result;
    }

    public List<MapCharacterSlot> GetMapCharacterSlotList(string type)
    {
      return MapCharacterSlotDict.Values.Where(x => x.Type == type).ToList();
    }

    public Dictionary<int, UserMapAction> UserMapActionDict
    {
      get
      {
        if (_userMapActionDict == null)
        {
          _userMapActionDict = new Dictionary<int, UserMapAction>();
        }

        return _userMapActionDict;
      }
    }

    public Dictionary<int, List<int>> MapActionLookupDict
    {
      get
      {
        if (_mapActionLookupDict == null)
        {
          _mapActionLookupDict = new Dictionary<int, List<int>>();
        }

        return _mapActionLookupDict;
      }
    }

    public Dictionary<int, List<int>> WaypointActionIdsDict
    {
      get
      {
        if (_waypointActionIdsDict == null)
        {
          _waypointActionIdsDict = new Dictionary<int, List<int>>();
        }

        return _waypointActionIdsDict;
      }
    }

    UserMapAction GetUserMapAction(int id)
    {
      if (UserMapActionDict.ContainsKey(id))
      {
        return UserMapActionDict[id];
      }

      return null;
    }

    /// <summary>
    /// For each rolled action, the candidate instance IDs are shuffled in place, which persists in
    /// the cache, and up to the rolled count of them are turned into containers. Example: a roll of
    /// 3 with 2 instances yields 2. Each container carries its entry point and animation steps, and
    /// the list is returned sorted by Order.
    /// </summary>
    public List<MapActionContainer> CreateActionList(int visitorActionChanceSetId)
    {
      Dictionary<int, int> mapActionDict = GenerateActionDict(visitorActionChanceSetId);
      List<MapActionContainer> returnList = new List<MapActionContainer>();

      foreach (int mapActionId in mapActionDict.Keys)
      {
        if (MapActionLookupDict.ContainsKey(mapActionId))
        {
          // Shuffling before taking the first entries picks a random subset of instances, not
          // always the same ones.
          MapActionLookupDict[mapActionId].Shuffle();
          for (int j = 0; j < mapActionDict[mapActionId] && j < MapActionLookupDict[mapActionId].Count; j++)
          {
            UserMapAction userMapAction = GetUserMapAction(MapActionLookupDict[mapActionId][j]);
            MapActionContainer mapActionContainer = new MapActionContainer(mapActionId, userMapAction.InstanceId,
              userMapAction.EntryPoint.Id, userMapAction.EntryPoint.Sequence, userMapAction.ExhibitId);

            foreach (AnimationSequence sequence in userMapAction.AnimationSequenceList)
            {
              mapActionContainer.AddAnimationSequence(sequence.Animation, sequence.Duration);
            }

            returnList.Add(mapActionContainer);
          }
        }
      }

      return returnList.OrderBy(x => x.Order).ToList();
    }

    private Dictionary<string, MapSlotConfig> MapSlotConfigDict
    {
      get
      {
        if (_mapSlotConfigDict == null)
        {
          // Slot configs keyed by SlotName, so museum blocks can resolve slots by name when they
          // load their JSON.
          _mapSlotConfigDict = Connection.Table<MapSlotConfig>().ToDictionary(x => x.SlotName);
        }

        return _mapSlotConfigDict;
      }
    }

    private Dictionary<int, MuseumBlock> MuseumBlockDict
    {
      get
      {
        if (_museumBlockDict == null)
        {
          // Every block parses its JSON against the slot config map once, when the cache is built.
          _museumBlockDict = Connection.Table<MuseumBlock>().ToDictionary(x => x.MuseumBlockId);
          foreach (MuseumBlock museumBlock in _museumBlockDict.Values)
          {
            museumBlock.LoadJson(MapSlotConfigDict);
          }
        }

        return _museumBlockDict;
      }
    }
    #endregion
  }
}
