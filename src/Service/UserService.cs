/*
 * Loads game configuration and per-user progress from a SQLite connection into lazily built
 * dictionaries, and serves lookups for challenges, characters, decorations, dialogue, Facebook
 * invite rewards and gacha. Each dictionary property checks its backing field for null, queries
 * Connection once and then keeps the result in memory. The user-side dictionaries drop rows whose
 * config id no longer exists, create a model through Create for each config id that has no row,
 * and attach the matching config object. Init must supply a connected database service first,
 * since Connection returns null otherwise. PreloadAsync touches most of these caches across
 * frames, and CloudSaveProcess closes and reopens the database around an upload.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using UnityEngine;
using DG.Tweening;
using Melsatra;
using Melsatra.Data;
using LORVAFEN.Models;
using LORVAFEN.Service;
using SQLite4Unity3d;
using Facebook.Unity;

namespace LORVAFEN.Service
{
    public partial class UserService :
        IAchievementService,
        IArtifactService,
        IArtifactUpgradeService,
        IAuctionService,
        IAuctionHouseService,
        ICaretakerService,
        ICaretakerSkillService,
        IChallengeService,
        ICharacterService,
        ICheatService,
        ICloudService,
        INotifyPropertyChanged,
        IDecorationService,
        IDialogueService,
        IFacebookInviteService,
        IGachaService,
        IGemRecoveryService,
        IGeneralConfigService,
        IIapService,
        IIapDataService,
        IIncomeService,
        IIncomeBonusVideoService,
        IMapActionService,
        IMapService,
        IMuseumUpgradeService,
        IPresentService,
        IRequestService,
        IScriptService,
        IStatService,
        ITapVisitorService,
        IThiefService,
        ITicketService,
        ITranslationService,
        ITrendService,
        ITutorialService,
        IUserDataService,
        IVisitorService
    {
        #region Private Variables


        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the composite key for ChallengePageLookupDict, e.g. challenge 3, page 2 gives
        /// "3_2".
        /// </summary>
        private string GetChallengePageLookupKey(int challengeId, int page)
        {
            return string.Format("{0}_{1}", challengeId, page);
        }

        /// <summary>
        /// Same "{0}_{1}" format as the page key, used for ChallengePageTargetLookupDict, e.g. page
        /// id 14, sequence 1 gives "14_1".
        /// </summary>
        private string GetChallengePageTargetLookupKey(int challengePageId, int sequence)
        {
            return string.Format("{0}_{1}", challengePageId, sequence);
        }

        #endregion

        #region IChallengeService Methods

        /// <summary>
        /// Returns null for an unknown id rather than throwing.
        /// </summary>
        public LORVAFEN.Models.Challenge GetChallenge(int challengeId)
        {
            if (ChallengeDict.ContainsKey(challengeId))
            {
                return ChallengeDict[challengeId];
            }

            return null;
        }

        /// <summary>
        /// Resolves in two steps: the (challenge, page) key gives a page id, which then indexes
        /// ChallengePageDict.
        /// </summary>
        public LORVAFEN.Models.ChallengePage GetChallengePage(int challengeId, int page)
        {
            string key = GetChallengePageLookupKey(challengeId, page);

            if (ChallengePageLookupDict.ContainsKey(key))
            {
                int challengePageId = ChallengePageLookupDict[key];
                // Every id stored in ChallengePageLookupDict has to be a key of ChallengePageDict,
                // or this indexer throws KeyNotFoundException.
                return ChallengePageDict[challengePageId];
            }

            return null;
        }

        public LORVAFEN.Models.ChallengePageTarget GetChallengePageTarget(int challengePageId, int sequence)
        {
            string key = GetChallengePageTargetLookupKey(challengePageId, sequence);

            if (ChallengePageTargetLookupDict.ContainsKey(key))
            {
                int challengePageTargetId = ChallengePageTargetLookupDict[key];
                return ChallengePageTargetDict[challengePageTargetId];
            }

            return null;
        }

        /// <summary>
        /// Returns a new list of keys in the dictionary's enumeration order, so callers can change
        /// it without affecting the cache.
        /// </summary>
        public List<int> GetChallengeIdList()
        {
            return ChallengeDict.Keys.ToList();
        }

        public LORVAFEN.Models.UserChallenge GetUserChallenge(int challengeId)
        {
            if (UserChallengeDict.ContainsKey(challengeId))
            {
                return UserChallengeDict[challengeId];
            }

            return null;
        }

        /// <summary>
        /// Shares the page lookup with GetChallengePage, but indexes the user dictionary, which
        /// builds itself on first use.
        /// </summary>
        public LORVAFEN.Models.UserChallengePage GetUserChallengePage(int challengeId, int page)
        {
            string key = GetChallengePageLookupKey(challengeId, page);

            if (ChallengePageLookupDict.ContainsKey(key))
            {
                int challengePageId = ChallengePageLookupDict[key];
                return UserChallengePageDict[challengePageId];
            }

            return null;
        }

        /// <summary>
        /// Built once: it ends up with exactly one entry per key of ChallengePageDict, either
        /// loaded from the table or newly created.
        /// </summary>
        public Dictionary<int, LORVAFEN.Models.UserChallengePage> UserChallengePageDict
        {
            get
            {
                if (_userChallengePageDict == null)
                {
                    // ToList loads the whole table first, so the ContainsKey filter runs in memory
                    // rather than in the SQL query; rows for removed pages are dropped, and two
                    // rows with the same ChallengePageId make ToDictionary throw.
                    _userChallengePageDict = Connection.Table<LORVAFEN.Models.UserChallengePage>().ToList()
                        .Where(x => ChallengePageDict.ContainsKey(x.ChallengePageId))
                        .ToDictionary(x => x.ChallengePageId);

                    // Gives every config page a user record; new ones are flagged IsNew before
                    // Create is called.
                    foreach (var pair in ChallengePageDict)
                    {
                        if (!_userChallengePageDict.ContainsKey(pair.Key))
                        {
                            var model = new LORVAFEN.Models.UserChallengePage();
                            model.ChallengePageId = pair.Key;
                            model.IsNew = true;
                            model.Create();
                            _userChallengePageDict[pair.Key] = model;
                        }

                        // Runs for loaded and new entries alike, so each user page holds a
                        // reference to its config page.
                        _userChallengePageDict[pair.Key].ChallengePage = ChallengePageDict[pair.Key];
                    }
                }

                return _userChallengePageDict;
            }
        }

        #endregion

        #region ICharacterService Methods

        /// <summary>
        /// Needs a connected database on first access, because Connection returns null when the
        /// service is missing or disconnected.
        /// </summary>
        public Dictionary<int, LORVAFEN.Models.Character> CharacterDictionary
        {
            get
            {
                if (_characterDictionary == null)
                {
                    _characterDictionary = Connection.Table<LORVAFEN.Models.Character>()
                        .ToDictionary(x => x.CharacterId);
                }

                return _characterDictionary;
            }
        }

        /// <summary>
        /// Read through GeneralConfig on every access; nothing is cached here.
        /// </summary>
        public int StartCharacterMaleId => GeneralConfig.StartCharacterMaleId;
        public int StartCharacterFemaleId => GeneralConfig.StartCharacterFemaleId;

        public LORVAFEN.Models.Character GetCharacter(int characterId)
        {
            if (CharacterDictionary.ContainsKey(characterId))
            {
                return CharacterDictionary[characterId];
            }

            return null;
        }

        #endregion

        #region ICheatService Methods

        /// <summary>
        /// Disconnects before deleting so the database file is no longer held open; does nothing if
        /// Init was never called.
        /// </summary>
        public void RemoveUserDB()
        {
            if (_sqliteDatabaseService != null)
            {
                _sqliteDatabaseService.Disconnect();
                string userDBPath = Common.GetFilePath("user.gamedata");
                File.Delete(userDBPath);
            }
        }

        /// <summary>
        /// Sets the flag and saves it straight away.
        /// </summary>
        public void SetUserCheat()
        {
            UserData.IsCheatUser = true;
            UserData.Save();
        }

        public void ResetFBLoginGem()
        {
            UserStat.FBLoginGem = false;
            UserStat.Save();
        }

        #endregion

        #region ICloudService Methods

        /// <summary>
        /// A null callback makes the whole method a no-op. Otherwise it records sign-out, commits,
        /// disconnects so the callback can work on a closed file, and then reopens the user and app
        /// databases through Init.
        /// </summary>
        public void CloudSaveProcess(Action uploadCB)
        {
            if (uploadCB != null)
            {
                UpdateSignOut(true);

                CommitSave();
                _sqliteDatabaseService.Commit();
                _sqliteDatabaseService.Disconnect();

                uploadCB();

                _sqliteDatabaseService.Init("user.gamedata", "app.gamedata");
            }
        }

        #endregion

        #region IDataAccessorObject Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IDataAccessorObject Methods

        /// <summary>
        /// Must run before any dictionary property or Connection is used; it only stores the
        /// service and does not connect.
        /// </summary>
        public void Init(ISQLiteDatabaseService sqlService)
        {
            _sqliteDatabaseService = sqlService;
        }

        #endregion

        #region ISQLiteDatabaseService Methods

        /// <summary>
        /// Returns null unless the service exists and reports IsConnected; the lazy properties call
        /// Table on it directly.
        /// </summary>
        public SQLiteConnection Connection
        {
            get
            {
                if (_sqliteDatabaseService != null && _sqliteDatabaseService.IsConnected)
                {
                    return _sqliteDatabaseService.Connection;
                }

                return null;
            }
        }

        #endregion

        #region IPersitanceService Methods

        /// <summary>
        /// Silently does nothing when no database service has been set.
        /// </summary>
        public void CommitSave()
        {
            if (_sqliteDatabaseService != null)
            {
                _sqliteDatabaseService.Commit();
            }
        }

        #endregion

        #region IPreloadService Methods

        /// <summary>
        /// Unity coroutine that warms the caches one at a time and yields WaitForEndOfFrame after
        /// each, so the load is spread over many frames. The ToList results are thrown away; only
        /// the getter's side effect of building the cache matters.
        /// </summary>
        public IEnumerator PreloadAsync()
        {
            // Translation text is set up first, before any other cache.
            InitTranslationText();

            GetUserAchievementList();
            yield return new WaitForEndOfFrame();

            GetUserArtifactList();
            yield return new WaitForEndOfFrame();

            UserMapArtifactDict.Values.ToList();
            yield return new WaitForEndOfFrame();

            ArtifactPayoutMultiplierDict.ToList();
            yield return new WaitForEndOfFrame();

            ArtifactLevelDict.ToList();
            yield return new WaitForEndOfFrame();

            // Reading the property is enough to build the auction list; the local variable itself
            // is not used again.
            var userAuctionList = UserAuctionList;
            yield return new WaitForEndOfFrame();

            // Loads the pool of each user auction and yields a frame for each one, so the number
            // of frames grows with the number of auctions.
            foreach (var item in UserAuctionList)
            {
                GetAuctionPoolItemList(item.AuctionId).ToList();
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();

            GetUserCaretakerList();
            yield return new WaitForEndOfFrame();

            GetUserCaretakerSlotList();
            yield return new WaitForEndOfFrame();

            UserCaretakerSkillDict.ToList();
            yield return new WaitForEndOfFrame();

            UserChallengeDict.ToList();
            yield return new WaitForEndOfFrame();

            // Building this also builds ChallengePageDict and creates any missing user pages.
            UserChallengePageDict.ToList();
            yield return new WaitForEndOfFrame();

            UserDecorationDict.ToList();
            yield return new WaitForEndOfFrame();

            UserMapDecorationDict.ToList();
            yield return new WaitForEndOfFrame();

            UserIapStoreDictionary.ToList();
            yield return new WaitForEndOfFrame();

            UserMuseumUpgadeDict.ToList();
            yield return new WaitForEndOfFrame();

            UserNpcDictionary.ToList();
            yield return new WaitForEndOfFrame();

            UserRequestDictionary.ToList();
            yield return new WaitForEndOfFrame();

            UserThiefDictionary.ToList();
            yield return new WaitForEndOfFrame();

            // Checked only after all the user caches above are built.
            if (NeedCreateUser())
            {
                CreateUser("New User");
            }

            yield return new WaitForEndOfFrame();
        }

        #endregion

        #region IDecorationService Methods

        /// <summary>
        /// Keyed by DecorationId; a duplicate id in the table makes ToDictionary throw.
        /// </summary>
        public Dictionary<int, LORVAFEN.Models.Decoration> DecorationDict
        {
            get
            {
                if (_decorationDict == null)
                {
                    _decorationDict = Connection.Table<LORVAFEN.Models.Decoration>()
                        .ToDictionary(x => x.DecorationId);
                }

                return _decorationDict;
            }
        }

        /// <summary>
        /// Keyed by the Type string, so each type may appear only once in the table.
        /// </summary>
        public Dictionary<string, LORVAFEN.Models.DecorationType> DecorationTypeDict
        {
            get
            {
                if (_decorationTypeDict == null)
                {
                    _decorationTypeDict = Connection.Table<LORVAFEN.Models.DecorationType>()
                        .ToDictionary(x => x.Type);
                }

                return _decorationTypeDict;
            }
        }

        /// <summary>
        /// Groups by layout, then by type. Rows (1,"Wall"), (1,"Floor"), (2,"Wall") give {1: {Wall,
        /// Floor}, 2: {Wall}}; a repeated type within one layout throws.
        /// </summary>
        public Dictionary<int, Dictionary<string, LORVAFEN.Models.MapDecoConfig>> MapLayoutConfigDict
        {
            get
            {
                if (_mapLayoutConfigDict == null)
                {
                    _mapLayoutConfigDict = Connection
                        .Table<LORVAFEN.Models.MapDecoConfig>()
                        .GroupBy(x => x.Layout)
                        .ToDictionary(x => x.Key, x => x.ToDictionary(y => y.Type));
                }

                return _mapLayoutConfigDict;
            }
        }

        /// <summary>
        /// Unlike most properties here, the fill loop sits outside the null check, so every access
        /// walks DecorationDict, creates any missing entries and reassigns Decoration.
        /// </summary>
        public Dictionary<int, LORVAFEN.Models.UserDecoration> UserDecorationDict
        {
            get
            {
                if (_userDecorationDict == null)
                {
                    _userDecorationDict = Connection.Table<LORVAFEN.Models.UserDecoration>().ToList()
                        .Where(x => DecorationDict.ContainsKey(x.DecorationId))
                        .ToDictionary(x => x.DecorationId);
                }

                foreach (var pair in DecorationDict)
                {
                    if (!_userDecorationDict.ContainsKey(pair.Key))
                    {
                        LORVAFEN.Models.UserDecoration model = new LORVAFEN.Models.UserDecoration();
                        model.DecorationId = pair.Key;
                        // Default decorations start owned and in "Display"; all others start
                        // unowned and "Idle".
                        model.IsOwned = pair.Value.IsDefault;
                        model.State = pair.Value.IsDefault ? "Display" : "Idle";
                        model.Create();
                        _userDecorationDict[pair.Key] = model;
                    }

                    _userDecorationDict[pair.Key].Decoration = pair.Value;
                }

                return _userDecorationDict;
            }
        }

        /// <summary>
        /// Indexed first by layout id and then by slot type, like MapLayoutConfigDict.
        /// </summary>
        public Dictionary<int, Dictionary<string, LORVAFEN.Models.UserMapDecoration>> UserMapDecorationDict
        {
            get
            {
                if (_userMapDecorationDict == null)
                {
                    _userMapDecorationDict = Connection
                        .Table<LORVAFEN.Models.UserMapDecoration>()
                        .GroupBy(x => x.LayoutId)
                        .ToDictionary(x => x.Key, x => x.ToDictionary(y => y.Type));

                    // Reading the property here returns the field assigned just above, so it does
                    // not rebuild itself; this also builds UserDecorationDict through
                    // GetUserDecoration.
                    foreach (var dict in UserMapDecorationDict.Values)
                    {
                        foreach (var model in dict.Values)
                        {
                            // Slots with DecorationId of zero or less get no UserDecoration link.
                            if (model.DecorationId > 0)
                            {
                                model.UserDecoration = GetUserDecoration(model.DecorationId);
                            }
                        }
                    }
                }

                return _userMapDecorationDict;
            }
        }

        public LORVAFEN.Models.Decoration GetDecoration(int decorationId)
        {
            if (DecorationDict.ContainsKey(decorationId))
            {
                return DecorationDict[decorationId];
            }

            return null;
        }

        public LORVAFEN.Models.UserDecoration GetUserDecoration(int decorationId)
        {
            if (UserDecorationDict.ContainsKey(decorationId))
            {
                return UserDecorationDict[decorationId];
            }

            return null;
        }

        /// <summary>
        /// Checks both levels, so a missing layout or a missing type returns null instead of
        /// throwing.
        /// </summary>
        public LORVAFEN.Models.UserMapDecoration GetUserMapDecoration(int layoutId, string type)
        {
            if (UserMapDecorationDict.ContainsKey(layoutId) && UserMapDecorationDict[layoutId].ContainsKey(type))
            {
                return UserMapDecorationDict[layoutId][type];
            }

            return null;
        }

        /// <summary>
        /// Uses the user's current layout from _userData.LayoutId.
        /// </summary>
        public LORVAFEN.Models.UserMapDecoration GetUserMapDecoration(string type)
        {
            return GetUserMapDecoration(_userData.LayoutId, type);
        }

        /// <summary>
        /// A parentId of 0 returns every user decoration; any other value keeps those whose
        /// Decoration.ParentId matches, which relies on the Decoration link set by the getter.
        /// </summary>
        public List<LORVAFEN.Models.UserDecoration> GetUserDecorationList(int parentId = 0)
        {
            if (parentId == 0)
            {
                return UserDecorationDict.Values.ToList();
            }

            return UserDecorationDict.Values.Where(x => x.Decoration.ParentId == parentId).ToList();
        }

        public LORVAFEN.Models.DecorationType GetDecorationType(string type)
        {
            if (DecorationTypeDict.ContainsKey(type))
            {
                return DecorationTypeDict[type];
            }

            return null;
        }

        /// <summary>
        /// Returns null, not an empty list, when the layout has no slots.
        /// </summary>
        private List<LORVAFEN.Models.UserMapDecoration> GetUserMapDecorationList(int layoutId)
        {
            if (UserMapDecorationDict.ContainsKey(layoutId) && UserMapDecorationDict[layoutId] != null)
            {
                return UserMapDecorationDict[layoutId].Values.ToList();
            }

            return null;
        }

        public List<LORVAFEN.Models.UserMapDecoration> GetUserMapDecorationList()
        {
            return GetUserMapDecorationList(_userData.LayoutId);
        }

        /// <summary>
        /// Get-or-create: if the slot already exists it is returned unchanged and id is ignored,
        /// e.g. calling (1,"Wall",7) after (1,"Wall",5) still returns the slot holding 5.
        /// </summary>
        public LORVAFEN.Models.UserMapDecoration CreateUserMapDecoration(int layoutId, string type, int id = 0)
        {
            if (!UserMapDecorationDict.ContainsKey(layoutId))
            {
                // Adds an empty inner dictionary so a new layout can take its first slot.
                UserMapDecorationDict.Add(layoutId, new Dictionary<string, LORVAFEN.Models.UserMapDecoration>());
            }

            if (!UserMapDecorationDict[layoutId].ContainsKey(type))
            {
                LORVAFEN.Models.UserMapDecoration decor = new LORVAFEN.Models.UserMapDecoration();
                decor.LayoutId = layoutId;
                decor.Type = type;
                decor.DecorationId = id;

                if (id > 0)
                {
                    decor.UserDecoration = GetUserDecoration(id);
                }

                decor.Create();
                UserMapDecorationDict[layoutId].Add(type, decor);
            }

            return UserMapDecorationDict[layoutId][type];
        }

        /// <summary>
        /// Marks the decoration as owned and saves it; an unknown id does nothing.
        /// </summary>
        public void UnlockDecoration(int decorationId)
        {
            var model = GetUserDecoration(decorationId);

            if (model != null)
            {
                model.IsOwned = true;
                model.Save();
            }
        }

        #endregion

        #region IDialogueService Methods

        /// <summary>
        /// Groups lines by DialogueSetId, with each list sorted by Sequence in ascending order.
        /// </summary>
        public Dictionary<int, List<LORVAFEN.Models.Dialogue>> DialogueSetDictionary
        {
            get
            {
                if (_dialogueSetDictionary == null)
                {
                    _dialogueSetDictionary = Connection.Table<LORVAFEN.Models.Dialogue>()
                        .GroupBy(x => x.DialogueSetId)
                        .ToDictionary(x => x.Key,
                            x => x.OrderBy(y => y.Sequence).ToList());
                }

                return _dialogueSetDictionary;
            }
        }

        /// <summary>
        /// An unknown set is logged as an error and gives a new empty list, so callers can iterate
        /// without a null check.
        /// </summary>
        public List<LORVAFEN.Models.Dialogue> GetDialogueList(int dialogueSetId)
        {
            if (DialogueSetDictionary.ContainsKey(dialogueSetId))
            {
                return DialogueSetDictionary[dialogueSetId];
            }

            Debug.LogError(string.Format("Dialogue was null: dialogueSetId {0}", dialogueSetId));
            return new List<LORVAFEN.Models.Dialogue>();
        }

        #endregion

        #region IFacebookInviteService Methods

        /// <summary>
        /// Keyed by FacebookInviteRewardId; duplicate ids make ToDictionary throw.
        /// </summary>
        public Dictionary<int, LORVAFEN.Models.FacebookInviteReward> FacebookInviteRewardDict
        {
            get
            {
                if (_facebookInviteRewardDict == null)
                {
                    _facebookInviteRewardDict = Connection.Table<LORVAFEN.Models.FacebookInviteReward>()
                        .ToDictionary(x => x.FacebookInviteRewardId);
                }

                return _facebookInviteRewardDict;
            }
        }

        /// <summary>
        /// Same pattern as UserChallengePageDict: rows for removed rewards are dropped, missing
        /// ones are created, and each entry is linked to its config reward, all only on first
        /// build.
        /// </summary>
        public Dictionary<int, LORVAFEN.Models.UserFacebookInviteReward> UserFacebookInviteRewardDict
        {
            get
            {
                if (_userFacebookInviteRewardDict == null)
                {
                    _userFacebookInviteRewardDict = Connection.Table<LORVAFEN.Models.UserFacebookInviteReward>().ToList()
                        .Where(x => FacebookInviteRewardDict.ContainsKey(x.FacebookInviteRewardId))
                        .ToDictionary(x => x.FacebookInviteRewardId);

                    foreach (var pair in FacebookInviteRewardDict)
                    {
                        if (!_userFacebookInviteRewardDict.ContainsKey(pair.Key))
                        {
                            var model = new LORVAFEN.Models.UserFacebookInviteReward();
                            model.FacebookInviteRewardId = pair.Key;
                            model.Create();
                            _userFacebookInviteRewardDict[pair.Key] = model;
                        }

                        _userFacebookInviteRewardDict[pair.Key].FacebookInviteReward = pair.Value;
                    }
                }

                return _userFacebookInviteRewardDict;
            }
        }

        /// <summary>
        /// Returns a new list of keys in enumeration order, independent of the cache.
        /// </summary>
        public List<int> GetFacebookInviteRewardIdList()
        {
            return FacebookInviteRewardDict.Keys.ToList();
        }

        public LORVAFEN.Models.UserFacebookInviteReward GetUserFacebookInviteReward(int id)
        {
            if (UserFacebookInviteRewardDict.ContainsKey(id))
            {
                return UserFacebookInviteRewardDict[id];
            }

            return null;
        }

        #endregion

        #region IGachaService Methods

        /// <summary>
        /// Keyed by GachaId; built on first access from a connected database.
        /// </summary>
        public Dictionary<int, LORVAFEN.Models.Gacha> GachaDictionary
        {
            get
            {
                if (_gachaDictionary == null)
                {
                    _gachaDictionary = Connection.Table<LORVAFEN.Models.Gacha>()
                        .ToDictionary(x => x.GachaId);
                }

                return _gachaDictionary;
            }
        }

        /// <summary>
        /// Lists are grouped by GachaId and sorted by GachaCount in ascending order, so index 0
        /// holds the lowest count tier.
        /// </summary>
        public Dictionary<int, List<LORVAFEN.Models.GachaCost>> GachaCostDictionary
        {
            get
            {
                if (_gachaCostDictionary == null)
                {
                    _gachaCostDictionary = Connection.Table<LORVAFEN.Models.GachaCost>()
                        .GroupBy(x => x.GachaId)
                        .ToDictionary(x => x.Key,
                            x => x.OrderBy(y => y.GachaCount).ToList());
                }

                return _gachaCostDictionary;
            }
        }

        /// <summary>
        /// Keyed by Rarity, so the table can hold only one row per rarity.
        /// </summary>
        public Dictionary<int, LORVAFEN.Models.GachaDuplicate> GachaDuplicateDict
        {
            get
            {
                if (_gachaDuplicateDict == null)
                {
                    _gachaDuplicateDict = Connection.Table<LORVAFEN.Models.GachaDuplicate>()
                        .ToDictionary(x => x.Rarity);
                }

                return _gachaDuplicateDict;
            }
        }

        #endregion
    }
}
