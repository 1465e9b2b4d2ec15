/*
 * Drives the auction house: cooldown timers, saved per-auction progress, and the randomized
 * contents of each auction session. The constructor subscribes to artifact gains and primes market
 * values and completion flags from the service's user auctions. Each frame, ProgressTime counts
 * cooldowns down and signals the service when an auction becomes enterable. EnterAuction,
 * RushAuctionCooldown, RecoverAuction and CompleteAuction change that saved state.
 * GenerateAuctionDetails builds a session from the data tables: the items with their prices, the
 * bidding NPCs with their wallets, and at most one event. Generated items always have IsFake set
 * to false.
 */
namespace LORVAFEN.Controllers{using System;
using System.Collections.Generic;
using System.Linq;
using LORVAFEN.Models;
using LORVAFEN.Service;
using UnityEngine;
using Melsatra.Data;
using Melsatra;

using System.ComponentModel;

public class AuctionHouseNoFakeController : Disposable, IAuctionHouseController, INotifyPropertyChanged
{
	private const int MaxAuctionCount = 5;
    private const float ComingSoonFactor = 1f;
    private const float AvailableFactor = 3f;
    private const float ExpireFactor = 1f;
    private const int AuctionMaxItemCount = 3;
    /// <summary>
    /// Default NPC bid cap, applied by GenerateAuctionDetails to any item whose MaxNpcBidCount is
    /// still 0.
    /// </summary>
    private const int MaxNpcBidCount = 30;
    
    public event PropertyChangedEventHandler PropertyChanged;

    public IAuctionHouseService AuctionHouseService
    {
        get;
        protected set;
    }

    public IRequestService RequestService
    {
        get;
        protected set;
    }

    public ITrendController TrendController
    {
        get;
        protected set;
    }

    public IArtifactService ArtifactService
    {
        get;
        protected set;
    }

    public IIncomeService IncomeService
    {
        get;
        protected set;
    }

    public IMuseumUpgradeController MuseumUpgradeController
    {
        get;
        protected set;
    }

    public IArtifactController ArtifactController
    {
        get;
        set;
    }

    public bool IsPaused { get; set; }

    /// <summary>
    /// Game time of the last periodic save; ProgressTime advances it in one-second steps and
    /// ProcessOfflineTime resets it to now.
    /// </summary>
    private float _lastSaveTime;

    /// <summary>
    /// With a refresh time of 60, ExpireTime is 60 and AvailableTime is 60 × (1 + 3) = 240.
    /// </summary>
    public float ExpireTime
    {
        get
        {
            return AuctionHouseService.AuctionRefreshTime * ExpireFactor;
        }
    }

    public float AvailableTime
    {
        get
        {
            return AuctionHouseService.AuctionRefreshTime * (ExpireFactor + AvailableFactor);
        }
    }

    private int _TriggerAuctionEntered;
    /// <summary>
    /// The setter raises PropertyChanged on every assignment, even the same id, so listeners also
    /// see the same auction being entered twice in a row.
    /// </summary>
    public int TriggerAuctionEntered
    {
        get { return _TriggerAuctionEntered; }
        set
        {
            _TriggerAuctionEntered = value;
            PropertyChangedExtensions.RaisePropertyChanged(this, "TriggerAuctionEntered", PropertyChanged);
        }
    }

    public int TicketCost { get { return 0; } }

    private Dictionary<int, bool> _isAuctionCompleteDict;
    /// <summary>
    /// Cache of auction id to "every pool item owned", filled by UpdateAuctionCompletionState and
    /// read by IsAuctionComplete; created on first access.
    /// </summary>
    public Dictionary<int, bool> IsAuctionCompeleteDict
    {
        get
        {
            if(_isAuctionCompleteDict == null)
            {
                _isAuctionCompleteDict = new Dictionary<int, bool>();
            }
            return _isAuctionCompleteDict;
        }
    }

    public AuctionHouseNoFakeController(IAuctionHouseService service, IRequestService requestService, IArtifactService artifactService,
        ITrendController trendController, IIncomeService incomeService, IMuseumUpgradeController museumUpgradeController, IArtifactController artifactController)
    {
        AuctionHouseService = service;
        RequestService = requestService;
        ArtifactService = artifactService;
        TrendController = trendController;
        IncomeService = incomeService;
        MuseumUpgradeController = museumUpgradeController;
        ArtifactController = artifactController;

        // Re-runs OnGainArtifact whenever the artifact controller's TriggerGainArtifact changes,
        // so prices and completion flags follow newly gained artifacts; the subscription is
        // released when this controller is disposed.
        this.AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe(ArtifactController, () => this.ArtifactController.TriggerGainArtifact, OnGainArtifact));

        _lastSaveTime = Time.time;

        foreach(var auction in AuctionHouseService.UserAuctionList)
        {
            SetMarketValue(auction);
            // Any auction still flagged in progress when the controller is built is cleared and
            // saved, so no session starts out marked as running.
            if(auction.InProgress)
            {
                auction.InProgress = false;
                auction.Save();
            }
        }
        
        UpdateAuctionCompletionState();
    }

    /// <summary>
    /// Recomputes the flag for each user auction from its pool. An auction whose pool is empty
    /// counts as complete, because Any on an empty list is false.
    /// </summary>
    public void UpdateAuctionCompletionState()
    {
        foreach(var auction in AuctionHouseService.UserAuctionList)
        {
            var auctionId = auction.AuctionId;
            if(!IsAuctionCompeleteDict.ContainsKey(auctionId))
            {
                IsAuctionCompeleteDict.Add(auctionId, false);
            }
            var poolItemList = AuctionHouseService.GetAuctionPoolItemList(auctionId);
            IsAuctionCompeleteDict[auctionId] = !poolItemList.Any(x => !x.IsOwned);
        }
    }

    public void OnGainArtifact()
    {
        foreach(var userAuction in AuctionHouseService.UserAuctionList)
        {
            SetMarketValue(userAuction);
        }

        UpdateAuctionCompletionState();
    }

    /// <summary>
    /// Applies all time spent offline in one step, so a long absence can finish a cooldown and fire
    /// its notification at once. Negative or zero gaps are ignored, and nothing advances while
    /// IsPaused is set.
    /// </summary>
    public void ProcessOfflineTime(float timeDiffInSec)
    {
        if(timeDiffInSec > 0f)
        {
            ProgressTime(timeDiffInSec);
        }

        // Restarts the save timer from now, so the next periodic save in ProgressTime comes a full
        // second later.
        _lastSaveTime = Time.time;
    }

    public void ProgressTime(float deltaTime)
    {
        if(IsPaused)
        {
            return;
        }
        // The timer moves forward by exactly one second rather than to now, so after a lag it
        // saves on several frames until it catches up: last 10.0 and now 12.5 saves and sets 11.0;
        // the next frame at 12.52 saves again and sets 12.0.
        var needSave = Time.time - _lastSaveTime >= 1f;
        if(needSave){
            _lastSaveTime += 1;
        }
        foreach(var userAuction in AuctionHouseService.UserAuctionList)
        {
            // Only auctions with a positive id and time left are ticked; those already at zero are
            // left alone.
            if(userAuction.AuctionId > 0 && userAuction.RemainTime > 0f)
            {
                userAuction.RemainTime -= deltaTime;
                // When a cooldown crosses zero for the first time, it is clamped to zero, marked
                // notified and saved at once, and the service is told which auction is enterable.
                // Otherwise the new time is saved only on the once-per-second tick.
                if(!userAuction.IsNotified && userAuction.RemainTime <= 0f)
                {
                    userAuction.RemainTime = 0f;
                    userAuction.IsNotified = true;
                    userAuction.Save();
                    AuctionHouseService.TriggerAuctionEnterable = userAuction.AuctionId;
                }
                else if(needSave)
                {
                    userAuction.Save();
                }
            }
        }
    }

    #region get user auction data

    /// <summary>
    /// Gives every pool item of the auction the same AuctionPrice: the price from the auction's
    /// artifact pricing entry. Pool items whose artifact has no user record keep their old price
    /// and are logged.
    /// </summary>
    private void SetMarketValue(UserAuction userAuction)
    {
        userAuction.AuctionValue = ArtifactController.GetArtifactPricing(userAuction.Auction.ArtifactPricingId).Price;
        var auctionArtifactList = AuctionHouseService.GetAuctionPoolItemList(userAuction.AuctionId);
        foreach (var auctionArtifact in auctionArtifactList)
        {
            var userArtifact = ArtifactService.GetUserArtifact(auctionArtifact.ArtifactId);

            if(userArtifact != null)
            {
                auctionArtifact.AuctionPrice = userAuction.AuctionValue;
            }
            else
            {
                Debug.LogError(string.Format("pool item artifact id is null: {0}", auctionArtifact.ArtifactId));
            }
        }
    }

    /// <summary>
    /// Picks up to auction.ItemCount items from the pool items that are unlocked at the current
    /// museum level and not yet owned, removing each pick so it can't repeat. Returns an empty list
    /// for an unknown auction or an exhausted pool.
    /// </summary>
    private List<UserAuctionItem> GenerateAuctionItemList(int auctionId)
    {
        var result = new List<UserAuctionItem>();
        var auction = AuctionHouseService.GetAuction(auctionId);
        var pickedArtifactIdList = new List<int>();
        if(auction != null)
        {
            var auctionRiggingList = AuctionHouseService.GetAuctionRiggingList(auctionId);
            var userRigging = AuctionHouseService.GetUserAuctionRigging(auctionId);

            var poolItemList = AuctionHouseService.GetAuctionPoolItemList(auctionId)
                .Where(x => x.UnlockMuseumLevel <= MuseumUpgradeController.MuseumLevel && !x.IsOwned && !pickedArtifactIdList.Contains(x.ArtifactId)).ToList();

            for (int i = 0; i < auction.ItemCount && poolItemList.Count > 0; i++)
            {
                UserAuctionPoolItem pickItem = null;
                // Rigged picks come first. The scan starts at the saved CurrentRigIndex and takes
                // the first rigging entry whose artifact exists, isn't owned and is still in the
                // pool. The saved index then moves past that entry, so later generations go on
                // with the next rigged artifact.
                if (auctionRiggingList != null)
                {
                    if (userRigging.CurrentRigIndex < auctionRiggingList.Count)
                    {
                        for (int j = userRigging.CurrentRigIndex; j < auctionRiggingList.Count; j++)
                        {
                            var auctionRigging = auctionRiggingList[j];
                            var userArtifact = ArtifactService.GetUserArtifact(auctionRigging.ArtifactId);
                            if (userArtifact != null && !userArtifact.IsOwned)
                            {
                                pickItem = poolItemList.Where(x => x.ArtifactId == userArtifact.ArtifactId).FirstOrDefault();
                                if (pickItem != null)
                                {
                                    userRigging.CurrentRigIndex = j + 1;
                                    userRigging.Save();
                                    break;
                                }
                            }
                        }
                    }
                }

                if (pickItem == null)
                {
                    // Without a rigged pick, the item comes from a weighted random choice over the
                    // remaining pool.
                    pickItem = (UserAuctionPoolItem)WeightController.PickWeightedItem(poolItemList.Cast<IWeightedItem>());
                }

                
                // The price is the pool item's AuctionPrice scaled by a random factor between the
                // artifact pricing bounds. For example, 1000 × 1.2 gives 1200; the cast to long
                // drops any fraction.
                decimal auctionPriceMultiple = (decimal)UnityEngine.Random.Range(ArtifactService.ArtifactPricingMin, ArtifactService.ArtifactPricingMax);
                long auctionPrice = (long)(pickItem.AuctionPrice * auctionPriceMultiple);


                var userAuctionItem = GenerateUserAuctionItem(pickItem.ArtifactId, auctionPrice);
                pickedArtifactIdList.Add((int)userAuctionItem.AuctionItemValue);
                poolItemList.Remove(pickItem);
                result.Add(userAuctionItem);
            }   
        }
        return result;
    }

    /// <summary>
    /// Builds one artifact item priced at auctionPrice. BidAmount is that price times the
    /// artifact's BidPercent: 1200 × 0.1 gives 120. A request for a fake item is only logged, and
    /// the item is still made genuine. An artifactId of 0 or less throws.
    /// </summary>
    public UserAuctionItem GenerateUserAuctionItem(int artifactId, long auctionPrice, bool? overrideIsFakeValue = null)
    {
        if(overrideIsFakeValue != null && (bool)overrideIsFakeValue)
        {
            Debug.LogError("AuctionHouseNoFakeController cannot set Fake artifacts");
        }

        if (artifactId > 0)
        {
            var userArtifact = ArtifactService.GetUserArtifact(artifactId);

            var isFake = false;
            var isTrendMatch = TrendController.IsTrendMatch(userArtifact);

            return new UserAuctionItem()
            {
                AuctionItemType = "Artifact",
                AuctionItemValue = userArtifact.ArtifactId,
                Prefab = userArtifact.Artifact.AuctionPrefab,
                Icon = userArtifact.Artifact.Icon,
                DefaultWantChance = userArtifact.Artifact.DefaultWantChance,
                PurchasePrice = 0,
                BidAmount = (long)((decimal)auctionPrice * userArtifact.Artifact.BidPercent),
                MarketValue = auctionPrice,
                IsFake = isFake,
                IsTrendMatch = isTrendMatch,
                Trend1 = userArtifact.Trend1,
                Trend2 = userArtifact.Trend2
            };
        }
        else
        {
            throw new ArgumentOutOfRangeException("artifactId");
        }
    }

    /// <summary>
    /// Returns null for an unknown auction. When overrideList is given, it is used as the item list
    /// instead of a random draw, but it still gets the default bid cap, NPCs and events like a
    /// generated list.
    /// </summary>
    public UserMapAuction GenerateAuctionDetails(int auctionId, List<UserAuctionItem> overrideList = null)
    {
        var auction = AuctionHouseService.GetAuction(auctionId);

        if(auction != null)
        {
            var userMapAuction = new UserMapAuction();
            userMapAuction.AuctionId = auctionId;

            if(overrideList != null)
            {
                userMapAuction.AuctionItemList = overrideList;
            }
            else
            {
                userMapAuction.AuctionItemList = GenerateAuctionItemList(auctionId);
            }

            for(var i = 0; i < userMapAuction.AuctionItemList.Count; i++)
            {
                if(userMapAuction.AuctionItemList[i].MaxNpcBidCount == 0)
                {
                    userMapAuction.AuctionItemList[i].MaxNpcBidCount = MaxNpcBidCount;
                }
            }

            userMapAuction.EventList = GenerateAuctionEvents(auctionId);
            // NPCs are made after the items because their wallets and wanted-item flags are
            // derived from this item list.
            userMapAuction.ParticipantList = GenerateAuctionNpcList(auctionId, userMapAuction.AuctionItemList);
            userMapAuction.PlayerInventory = new List<UserAuctionItem>();
            userMapAuction.AuctioneerPrefab = auction.AuctioneerPrefab;

            return userMapAuction;
        }

        return null;
    }

    /// <summary>
    /// Starts the cooldown from the auction's CooldownTime and clears IsNotified, so ProgressTime
    /// will announce it again when it runs out. An unknown id does nothing.
    /// </summary>
    public void EnterAuction(int auctionId)
    {
        var userAuction = AuctionHouseService.UserAuctionList.Where(x => x.AuctionId == auctionId).FirstOrDefault();

        if(userAuction != null)
        {
            userAuction.InProgress = true;
            userAuction.RemainTime = userAuction.Auction.CooldownTime;
            userAuction.IsNotified = false;
            userAuction.Save();

            TriggerAuctionEntered = auctionId;
        }
    }

    /// <summary>
    /// Cuts the cooldown, capping the cut at what remains: with 30 left, a request for 50 becomes
    /// 30 and leaves 0. A cooldown cut to exactly zero here is skipped by ProgressTime, which only
    /// ticks positive times, so no enterable signal is raised for it.
    /// </summary>
    public void RushAuctionCooldown(int auctionId, float reduceTime)
    {
        var userAuction = AuctionHouseService.UserAuctionList.Where(x => x.AuctionId == auctionId).FirstOrDefault();

        if(userAuction != null)
        {
            if(userAuction.RemainTime < reduceTime)
            {
                reduceTime = userAuction.RemainTime;
            }
            userAuction.InProgress = true;
            userAuction.RemainTime -= reduceTime;
            if(userAuction.RemainTime < 0f)
            {
                userAuction.RemainTime = 0f;
            }
            userAuction.Save();
        }
    }

    /// <summary>
    /// Ends the session and the cooldown at once; returns false only when no user auction has this
    /// id.
    /// </summary>
    public bool RecoverAuction(int auctionId)
    {
        var userAuction = AuctionHouseService.UserAuctionList.Where(x => x.AuctionId == auctionId).FirstOrDefault();

        if(userAuction != null)
        {
            userAuction.InProgress = false;
            userAuction.RemainTime = 0f;
            userAuction.Save();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only clears the in-progress flag; the remaining cooldown set on entry keeps running.
    /// </summary>
    public void CompleteAuction(int auctionId)
    {
        var userAuction = AuctionHouseService.UserAuctionList.Where(x => x.AuctionId == auctionId).FirstOrDefault();

        if(userAuction != null)
        {
            userAuction.InProgress = false;
            userAuction.Save();
        }
    }

    public List<IUserAuction> GetUserAuctionList()
    {
        // Returns a new list on each call, so callers can change the list without touching the
        // service's collection.
        return AuctionHouseService.UserAuctionList.Cast<IUserAuction>().ToList();
    }

    public IUserAuctionPoolItem GetUserAuctionPoolItem(int auctionId, int artifactId)
    {
        return AuctionHouseService.GetUserAuctionPoolItem(auctionId, artifactId);
    }

    #endregion

    #region private

    /// <summary>
    /// Shuffles the auction's NPC entries by sorting them on random keys, then keeps the first
    /// npcCount that can be built. Entries that fail are logged and don't count, so later entries
    /// fill their places.
    /// </summary>
    private List<UserAuctionNpc> GenerateAuctionNpcList(int auctionId, List<UserAuctionItem> auctionItemList)
    {
        var auction = AuctionHouseService.GetAuction(auctionId);
        var result = new List<UserAuctionNpc>();
        var npcCount = UnityEngine.Random.Range(auction.MinNpcCount, auction.MaxNpcCount);
        var generatedNpcCount = 0;
        var auctionDetailList = AuctionHouseService.GetAuctionDetailList(auctionId)
            .OrderBy(x => UnityEngine.Random.value).ToList();

        if(auctionDetailList != null)
        {
            foreach(var auctionDetail in auctionDetailList)
            {
                if(generatedNpcCount >= npcCount)
                {
                    break;
                }
                
                var userAuctionNpc = GenerateUserAuctionNpc(auctionDetail.AuctionNpcId, auctionItemList, auctionDetail.AppearanceId);
                if(userAuctionNpc != null)
                {
                    result.Add(userAuctionNpc);
                    generatedNpcCount++;
                }
                else
                {
                    Debug.LogError(string.Format("Failed to generate UserAuctionNpc, AuctionId: {0}, AuctionNpcId: {1}",
                        auctionId, auctionDetail.AuctionNpcId));
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Returns null when the NPC id is unknown. Otherwise each item is wanted independently with
    /// its DefaultWantChance: at 0.4, a roll of 0.3 wants it and 0.5 doesn't. The bid price factor
    /// is rolled once for each NPC.
    /// </summary>
    private UserAuctionNpc GenerateUserAuctionNpc(int auctionNpcId, List<UserAuctionItem> auctionItemList, int appearanceId)
    {
        var auctionNpc = AuctionHouseService.GetAuctionNpc(auctionNpcId);
        if(auctionNpc != null)
        {
            var wantItemArray = new bool[auctionItemList.Count];
            for(var i = 0; i < auctionItemList.Count; i++)
            {
                wantItemArray[i] = UnityEngine.Random.Range(0f, 1f) <= auctionItemList[i].DefaultWantChance;
            }

            var npc = new UserAuctionNpc
            {
                AuctionNpc = auctionNpc,
                Decisiveness = auctionNpc.AiDecisiveness,
                WantItemArray = wantItemArray,
                RemainingBalance = GenerateAuctionNpcWallet(auctionNpc.WalletFactor, auctionItemList),
                MaxBuyPercent = UnityEngine.Random.Range(auctionNpc.BidPriceFactorMin, auctionNpc.BidPriceFactorMax),
                AppearanceId = appearanceId,
                CunningBidChance = auctionNpc.CunningBidChance
            };
            return  npc;
        }
        
        return null;
    }

    /// <summary>
    /// The wallet scales the total market value of the session's items: 1200 + 800 with a factor of
    /// 1.5 gives 3000, truncated to a whole number.
    /// </summary>
    private long GenerateAuctionNpcWallet(float walletFactor, List<UserAuctionItem> auctionItemList)
    {
        var sum = auctionItemList.Sum(x => x.MarketValue);
        return (long)(sum * walletFactor);
    }

    /// <summary>
    /// Returns at most one event. The first roll against EventChance decides whether any event
    /// happens. A roulette pick over the weights then chooses which one: with weights 2, 3 and 5
    /// and a roll of 4, the running sums 2 and 5 select the second entry.
    /// </summary>
    private List<UserAuctionEvent> GenerateAuctionEvents(int auctionId)
    {
        var result = new List<UserAuctionEvent>();
        var auction = AuctionHouseService.GetAuction(auctionId);
        if(auction != null)
        {
            UserAuctionEvent userAuctionEvent = null;
            var isDrawEvent = UnityEngine.Random.Range(0f, 1f) <= auction.EventChance;
            if(isDrawEvent)
            {
                var auctionEventChanceList = AuctionHouseService.GetAuctionEventChanceList(auctionId);
                if(auctionEventChanceList != null)
                {
                    var weightSum = auctionEventChanceList.Sum(x => x.Weight);
                    float currentSum = 0f;
                    float newValue = UnityEngine.Random.Range(0f, weightSum);
                    for(var i = 0; i < auctionEventChanceList.Count; i++)
                    {
                        currentSum += auctionEventChanceList[i].Weight;
                        if(newValue <= currentSum)
                        {
                            var auctionEvent = AuctionHouseService.GetAuctionEvent(auctionEventChanceList[i].AuctionEventId);
                            // If the chosen event id has no event, the loop goes on, and since the
                            // roll is still at or below the growing sum, the next entry with an
                            // event is taken.
                            if(auctionEvent != null)
                            {
                                userAuctionEvent = new UserAuctionEvent(auctionEvent,
                                    AuctionHouseService.GetAuctionEventOutcomes(auctionEventChanceList[i].AuctionEventId));
                                userAuctionEvent.IsSuccess = UnityEngine.Random.Range(0f, 1f) <= auctionEvent.SuccessChance;
                                // The integer overload of Random.Range excludes its upper bound,
                                // so the slot index is 1 or 2.
                                userAuctionEvent.EventSlotIndex = UnityEngine.Random.Range(1, 3);
                                result.Add(userAuctionEvent);
                                break;
                            }
                        }
                    }
                }
            }
        }
        return result;
    }

    #endregion


    #region save data

    /// <summary>
    /// Acts only on the first discovery of the pool item; the artifact itself is then marked and
    /// saved, unless it is already discovered.
    /// </summary>
    public void DiscoverArtifact(int auctionId, int artifactId)
    {
        var userAuctionPoolItem = AuctionHouseService.GetUserAuctionPoolItem(auctionId, artifactId);

        if(userAuctionPoolItem != null && !userAuctionPoolItem.IsDiscovered)
        {
            userAuctionPoolItem.IsDiscovered = true;
            userAuctionPoolItem.Save();

            var userArtifact = ArtifactService.GetUserArtifact(artifactId);
            if(userArtifact != null && !userArtifact.IsDiscovered)
            {
                userArtifact.IsDiscovered = true;
                userArtifact.Save();
            }
        }
    }

    #endregion

    /// <summary>
    /// Groups the auction's pool items by the museum level that unlocks them. Only levels that have
    /// items get a key, and the keys come in no guaranteed order.
    /// </summary>
    public Dictionary<int, List<ICollectable>> GetUserAuctionPoolData(int auctionId)
    {
        var result = new Dictionary<int, List<ICollectable>>();
        var poolList = AuctionHouseService.GetAuctionPoolItemList(auctionId);
        foreach(var poolItem in poolList)
        {
            if(!result.ContainsKey(poolItem.UnlockMuseumLevel))
            {
                result.Add(poolItem.UnlockMuseumLevel, new List<ICollectable>());
            }

            result[poolItem.UnlockMuseumLevel].Add(poolItem);
        }

        return result;
    }

    /// <summary>
    /// Reads the cached flag, so the result is only as current as the last
    /// UpdateAuctionCompletionState call; unknown ids count as not complete.
    /// </summary>
    public bool IsAuctionComplete(int auctionId)
    {
        if(IsAuctionCompeleteDict.ContainsKey(auctionId))
        {
            return IsAuctionCompeleteDict[auctionId];
        }
        return false;
    }
}
}
