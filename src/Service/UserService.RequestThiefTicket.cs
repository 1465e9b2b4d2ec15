/*
 * Implements the request, script, stat, tap-visitor, thief, ticket and translation parts of the
 * user service. Most lookups read dictionaries that are built from a database `Connection` table
 * on first access and then cached, and most return null for an unknown id. Stats live in one
 * `UserStat` record that is loaded or created on first use; most of its setters save right away,
 * and a cheated flag stops stat logging. Thief state merges the static `Thief` definitions with
 * stored per-user rows. `InitTranslationText` must run before `GetTranslatedText`, because it
 * chooses the language and builds the text dictionary that lookups read.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Melsatra.Data;
using Melsatra.TapjoyService;
using Melsatra.TrackEventService;
using LORVAFEN.Models;
using UnityEngine;

namespace LORVAFEN.Service
{
    public partial class UserService : IAchievementService, IArtifactService, IArtifactUpgradeService,
        IAuctionService, IAuctionHouseService, ICaretakerService, ICaretakerSkillService, IChallengeService, ICharacterService, ICheatService,
        ICloudService, INotifyPropertyChanged, IDecorationService, IDialogueService, IFacebookInviteService, IGachaService, IGemRecoveryService,
        IGeneralConfigService, IIapService, IIapDataService, IIncomeService, IIncomeBonusVideoService, IMapActionService, IMapService,
        IMuseumUpgradeService, IPresentService, IRequestService, IScriptService, IStatService, ITapVisitorService, IThiefService,
        ITicketService, ITranslationService, ITrendService, ITutorialService, IUserDataService, IVisitorService
    {
        #region RequestService

        /// <summary>
        /// Sorts by `RequestOrder` ascending and returns a new list on each call, so a caller can
        /// reorder it without affecting the dictionary.
        /// </summary>
        public List<Request> GetRequestList()
        {
            return RequestDictionary.Values.OrderBy(x => x.RequestOrder).ToList();
        }

        /// <summary>
        /// Returns the general config object itself, seen through the narrower `IRequestConfig`
        /// interface.
        /// </summary>
        public IRequestConfig GetRequestConfig()
        {
            return GeneralConfig;
        }

        /// <summary>
        /// Returns null instead of throwing when the player has no record for this request id.
        /// </summary>
        public UserRequest GetUserRequest(int requestId)
        {
            if (UserRequestDictionary.ContainsKey(requestId))
            {
                return UserRequestDictionary[requestId];
            }
            return null;
        }

        public List<UserRequest> GetUserRequestList()
        {
            return UserRequestDictionary.Values.ToList();
        }

        /// <summary>
        /// Uses the dictionary indexer directly, so unlike `GetUserRequest` an unknown id throws
        /// `KeyNotFoundException` instead of returning null.
        /// </summary>
        public UserDeliverRequest GetUserDeliverRequest(int requestId)
        {
            return UserDeliverRequestDict[requestId];
        }

        public List<UserDeliverRequest> GetUserDeliverRequestList()
        {
            return UserDeliverRequestDict.Values.ToList();
        }

        /// <summary>
        /// The record's `Create` runs before it is added, and the dictionary key is its
        /// `UserDeliverRequestId` read after that call; if the key is already present, `Add` throws
        /// `ArgumentException`.
        /// </summary>
        public UserDeliverRequest CreateUserDeliverRequest()
        {
            var requestData = new UserDeliverRequest();
            requestData.Create();
            UserDeliverRequestDict.Add(requestData.UserDeliverRequestId, requestData);
            return requestData;
        }

        /// <summary>
        /// An unknown pool id is logged as an error and yields null, so callers must check for null
        /// before iterating.
        /// </summary>
        public List<RequestTargetPool> GetRequestTargetPoolList(int targetPoolId)
        {
            if (RequestTargetPoolDictionary.ContainsKey(targetPoolId))
            {
                return RequestTargetPoolDictionary[targetPoolId];
            }
            Debug.LogError(string.Format("GetRequestTargetPoolList returned null, targetPoolId: {0}", targetPoolId));
            return null;
        }

        /// <summary>
        /// Same contract as the target pool lookup: an unknown id logs an error and returns null.
        /// </summary>
        public List<RequestRewardPool> GetRequestRewardPoolList(int rewardPoolId)
        {
            if (RequestRewardPoolDictionary.ContainsKey(rewardPoolId))
            {
                return RequestRewardPoolDictionary[rewardPoolId];
            }
            Debug.LogError(string.Format("GetRequestRewardPoolList returned null, rewardPoolId: {0}", rewardPoolId));
            return null;
        }

        /// <summary>
        /// Returns null for an unknown request id without logging, unlike the two pool lookups
        /// above.
        /// </summary>
        public List<RequestRequirement> GetRequestRequirementList(int requestId)
        {
            if (RequestRequirementDictionary.ContainsKey(requestId))
            {
                return RequestRequirementDictionary[requestId];
            }
            return null;
        }

        /// <summary>
        /// Returns null without logging when the location id is unknown; the caretaker reward
        /// lookup below behaves the same way.
        /// </summary>
        public ExploreLocation GetExploreLocation(int exploreLocationId)
        {
            if (ExploreLocationDictionary.ContainsKey(exploreLocationId))
            {
                return ExploreLocationDictionary[exploreLocationId];
            }
            return null;
        }

        public RequestRewardCaretaker GetRequestRewardCaretaker(int requestId)
        {
            if (RequestRewardCaretakerDictionary.ContainsKey(requestId))
            {
                return RequestRewardCaretakerDictionary[requestId];
            }
            return null;
        }
        #endregion

        #region ScriptService

        /// <summary>
        /// Built once on first read by grouping every `ScriptSlide` row by `ScriptId` and sorting
        /// each group by `Sequence`. For example, slides with sequences 3, 1 and 2 for script 5
        /// become the list [1, 2, 3]. Later table changes are not picked up.
        /// </summary>
        public Dictionary<int, List<ScriptSlide>> ScriptDictionary
        {
            get
            {
                if (_scriptDictionary == null)
                {
                    _scriptDictionary = Connection.Table<ScriptSlide>().GroupBy(x => x.ScriptId)
                        .ToDictionary(x => x.Key, x => x.OrderBy(y => y.Sequence).ToList());
                }
                return _scriptDictionary;
            }
        }

        /// <summary>
        /// Returns null when the script has no slides.
        /// </summary>
        public List<ScriptSlide> GetScript(int scriptId)
        {
            if (ScriptDictionary.ContainsKey(scriptId))
            {
                return ScriptDictionary[scriptId];
            }
            return null;
        }

        #endregion

        #region StatService

        /// <summary>
        /// Takes only the first `UserStat` row from the table and ignores any others. If the table
        /// is empty, it makes a new record and calls its `Create`. After the first read the cached
        /// instance is always returned.
        /// </summary>
        private UserStat UserStat
        {
            get
            {
                if (_userStat == null)
                {
                    foreach (var record in Connection.Table<UserStat>())
                    {
                        _userStat = record;
                        break;
                    }

                    if (_userStat == null)
                    {
                        _userStat = new UserStat();
                        _userStat.Create();
                    }
                }
                return _userStat;
            }
        }

        /// <summary>
        /// The flags are stored as an int on `UserStat` and cast to and from the `StatFlag` enum on
        /// each access.
        /// </summary>
        public StatFlag StatFlags
        {
            get
            {
                return (StatFlag)UserStat.StatFlags;
            }

            set
            {
                UserStat.StatFlags = (int)value;
            }
        }

        public int LastGameReachSetId { get; set; }

        public void SetTapjoyService(ITapjoyService tapjoyService)
        {
            _tapjoyService = tapjoyService;
        }

        public void SetTrackEventService(ITrackEventService tes)
        {
            _trackEventService = tes;
        }

        public bool NeedCreateUserStat()
        {
            return UserStat == null;
        }

        /// <summary>
        /// Maps finished tutorial steps to funnel events. `SelectCharacter` sends two events, and
        /// its gender value is "1" only when the character id equals the configured male start id,
        /// otherwise "0". `Auction` and `LoanCoin` attach the session count as text. Other flags
        /// send nothing. Unlike `TrackEvent` below, this calls `_trackEventService` without a null
        /// check, so it relies on `SetTrackEventService` having been called.
        /// </summary>
        protected void TrackFinishTutorial(TutorialFlag tf)
        {
            switch (tf)
            {
                case TutorialFlag.IntroDialogue:
                    _trackEventService.TrackEvent("funnel_a_tutorial_001_lostuncle");
                    break;
                case TutorialFlag.SelectCharacter:
                    var name = _userData.GetName();
                    var gender = _userData.CharacterId == GeneralConfig.StartCharacterMaleId ? "1" : "0";
                    _trackEventService.TrackEvent("funnel_a_tutorial_002_name");
                    _trackEventService.TrackEvent("funnel_a_tutorial_003_gender", gender);
                    break;
                case TutorialFlag.Auction:
                    _trackEventService.TrackEvent("funnel_a_tutorial_018_done", UserStat.SessionCount.ToString());
                    break;
                case TutorialFlag.LoanCoin:
                    _trackEventService.TrackEvent("funnel_a_tutorial_040_getcoins", UserStat.SessionCount.ToString());
                    break;
            }
        }

        /// <summary>
        /// ORs the bit in and saves the record immediately.
        /// </summary>
        public void SetStatFlag(StatFlag flag)
        {
            StatFlags |= flag;
            UserStat.Save();
        }

        /// <summary>
        /// Clears the bits with AND NOT and changes only the in-memory record; `SaveStatFlags`
        /// writes the change to storage.
        /// </summary>
        public void UnsetStatFlag(StatFlag flag)
        {
            StatFlags &= ~flag;
        }

        /// <summary>
        /// A combined value counts only if every one of its bits is set. For example, asking for
        /// A|B when only A is set gives false. Passing zero always gives true.
        /// </summary>
        public bool HasStatFlag(StatFlag flag)
        {
            return (StatFlags & flag) == flag;
        }

        public void SaveStatFlags()
        {
            UserStat.Save();
        }

        /// <summary>
        /// Maps the id into five buckets: values up to 0 give 0, 1–46 give 1, 47–92 give 2, 93–138
        /// give 3, and anything higher gives 4. For example, 100 fails the first three tests and
        /// returns 3.
        /// </summary>
        private int GetDecisionSetId(long highestDecisionGroupId)
        {
            if (highestDecisionGroupId <= 0)
            {
                return 0;
            }
            else if (highestDecisionGroupId <= 46)
            {
                return 1;
            }
            else if (highestDecisionGroupId <= 92)
            {
                return 2;
            }
            else if (highestDecisionGroupId <= 138)
            {
                return 3;
            }
            else
            {
                return 4;
            }
        }
        /// <summary>
        /// Cheated users never send stat events. The Tapjoy service is optional, and the event name
        /// is the enum member's name.
        /// </summary>
        public void LogStat(StatType type)
        {
            if(UserStat.IsCheated)
            {
                return;
            }
            if (_tapjoyService != null)
            {
                _tapjoyService.TrackEvent(type.ToString());
            }
        }

        /// <summary>
        /// Returns early for cheated users, the same as the overload above.
        /// </summary>
        public void LogStat(StatType type, long param)
        {
            if (UserStat.IsCheated)
            {
                return;
            }

            if (_tapjoyService != null)
            {
                string eventName = null;
                if (eventName != null)
                {
                    _tapjoyService.TrackEvent(eventName);
                }
            }
        }

        /// <summary>
        /// Only `first_gem_item` has an event name. Any other type, a null param or a missing
        /// Tapjoy service sends nothing.
        /// </summary>
        public void LogStatDetail(StatType type, string param)
        {
            if (UserStat.IsCheated)
            {
                return;
            }

            string eventName = null;
            switch (type)
            {
                case StatType.first_gem_item:
                    eventName = "first_gem_item";
                    break;
            }

            if (eventName != null && param != null && _tapjoyService != null)
            {
                _tapjoyService.TrackEventDetail(eventName, param);
            }
        }

        /// <summary>
        /// The flag is saved at once, so both `LogStat` overloads and `LogStatDetail` return early
        /// from now on, including in later sessions.
        /// </summary>
        public void SetCheatUser()
        {
            UserStat.IsCheated = true;
            UserStat.Save();
        }

        /// <summary>
        /// Saved immediately; `IsPayUser` reads the same field back.
        /// </summary>
        public void SetPayUser()
        {
            UserStat.HasBoughtGem = true;
            UserStat.Save();
        }

        public bool IsPayUser()
        {
            return UserStat.HasBoughtGem;
        }

        public bool HasGainFBLoginGem()
        {
            return UserStat != null ? UserStat.FBLoginGem : false;
        }

        /// <summary>
        /// Saved immediately so the reward can be checked through `HasGainFBLoginGem` in later
        /// sessions.
        /// </summary>
        public void SetFBLoginGem()
        {
            UserStat.FBLoginGem = true;
            UserStat.Save();
        }

        /// <summary>
        /// Adds one session and saves. This count is the value attached by `TrackEventWithSession`
        /// and by the tutorial funnel events.
        /// </summary>
        public void GameStarted()
        {
            UserStat.SessionCount += 1;
            UserStat.Save();
        }

        /// <summary>
        /// Adds the elapsed time and saves on every call, so a per-frame caller writes the record
        /// every frame.
        /// </summary>
        public void GameTimeIncrease(float deltaTime)
        {
            UserStat.TotalGameTime += deltaTime;
            UserStat.Save();
        }

        public double TotalGameTime
        {
            get
            {
                return UserStat != null ? UserStat.TotalGameTime : 0;
            }
        }

        public int SessionCount
        {
            get
            {
                return UserStat != null ? UserStat.SessionCount : 0;
            }
        }

        /// <summary>
        /// Does nothing when no tracking service has been set.
        /// </summary>
        public void TrackEvent(string eventName, string value)
        {
            if (_trackEventService != null)
            {
                _trackEventService.TrackEvent(eventName, value);
            }
        }

        /// <summary>
        /// Attaches the current session count, as text, as the event value.
        /// </summary>
        public void TrackEventWithSession(string eventName)
        {
            if(_trackEventService != null)
            {
                _trackEventService.TrackEvent(eventName, UserStat.SessionCount.ToString());
            }
        }

        /// <summary>
        /// Returns this same service object, typed as its stat interface.
        /// </summary>
        public IStatService GetStatService()
        {
            return this;
        }

        #endregion

        #region TapVisitorService
        /// <summary>
        /// The tap-visitor and tap-coin values below are read straight from `GeneralConfig` on each
        /// access and are never cached here.
        /// </summary>
        public float TapVisitorTimeT
        {
            get
            {
                return GeneralConfig.TapVisitorTimeT;
            }
        }

        public float TapVisitorMaxTapPercent
        {
            get
            {
                return GeneralConfig.TapVisitorMaxTapPercent;
            }
        }

        public float TapVisitorProcChance
        {
            get
            {
                return GeneralConfig.TapVisitorProcChance;
            }
        }

        public int TapCoinLinearBase
        {
            get
            {
                return GeneralConfig.TapCoinLinearBase;
            }
        }

        public float TapCoinPowerBase
        {
            get
            {
                return GeneralConfig.TapCoinPowerBase;
            }
        }

        public float TapCoinRangeMin
        {
            get
            {
                return GeneralConfig.TapCoinRangeMin;
            }
        }

        public float TapCoinRangeMax
        {
            get
            {
                return GeneralConfig.TapCoinRangeMax;
            }
        }
        #endregion

        #region ThiefService
        /// <summary>
        /// Loaded from the table once and cached; `GetTapVisitorRewardPool` returns this same list
        /// instance, so a caller that changes it changes the cache.
        /// </summary>
        public List<TapVisitorReward> TapVisitorRewardList
        {
            get
            {
                if (_tapVisitorRewardList == null)
                {
                    _tapVisitorRewardList = Connection.Table<TapVisitorReward>().ToList();
                }
                return _tapVisitorRewardList;
            }
        }
        public List<TapVisitorReward> GetTapVisitorRewardPool()
        {
            return TapVisitorRewardList;
        }

        public float StealMinInterval
        {
            get
            {
                return GeneralConfig.StealMinInterval;
            }
        }

        public float StealMaxInterval
        {
            get
            {
                return GeneralConfig.StealMaxInterval;
            }
        }
        /// <summary>
        /// Keyed by `CharacterId`; `ToDictionary` throws if two thief rows share a character id.
        /// </summary>
        public Dictionary<int, Thief> ThiefDictionary
        {
            get
            {
                if (_thiefDictionary == null)
                {
                    _thiefDictionary = Connection.Table<Thief>().ToDictionary(x => x.CharacterId);
                }
                return _thiefDictionary;
            }
        }

        /// <summary>
        /// Built once. Stored rows whose character has no `Thief` definition are dropped, and every
        /// defined thief with no stored row gets a new `UserThief` that is created on the spot. The
        /// keys then match `ThiefDictionary` exactly, and each entry is linked to its definition.
        /// </summary>
        public Dictionary<int, UserThief> UserThiefDictionary
        {
            get
            {
                if (_userThiefDictionary == null)
                {
                    _userThiefDictionary = Connection.Table<UserThief>().ToList()
                        .Where(x => ThiefDictionary.ContainsKey(x.CharacterId)).ToDictionary(x => x.CharacterId);

                    foreach (var pair in ThiefDictionary)
                    {
                        if (!_userThiefDictionary.ContainsKey(pair.Key))
                        {
                            UserThief ut = new UserThief();
                            ut.CharacterId = pair.Key;
                            ut.Create();
                            _userThiefDictionary[pair.Key] = ut;
                        }
                        _userThiefDictionary[pair.Key].Thief = pair.Value;
                    }
                }
                return _userThiefDictionary;
            }
        }

        /// <summary>
        /// The thief timer lives on `UserData`, while the ticket timer below is kept in
        /// `PlayerPrefs`.
        /// </summary>
        public float NextThiefRemainTime
        {
            get
            {
                return UserData.SpawnThiefRemainTime;
            }
            set
            {
                UserData.SpawnThiefRemainTime = value;
            }
        }

        public Thief GetThief(int characterId)
        {
            if (ThiefDictionary.ContainsKey(characterId))
            {
                return ThiefDictionary[characterId];
            }
            return null;
        }

        /// <summary>
        /// Builds a standalone block list for the thief cutscene layout. A missing layout id logs
        /// an error and returns an empty list rather than null.
        /// </summary>
        public List<IMuseumBlock> CreateThiefCutsceneLayout()
        {
            if (!MapLayoutDict.ContainsKey(ThiefCutsceneMapLayoutId))
            {
                Debug.LogError("Thief cutscene map layout id no data");
                return new List<IMuseumBlock>();
            }

            List<IMuseumBlock> museumBlocks = new List<IMuseumBlock>();
            var mapBlockIdList = MapLayoutDict[ThiefCutsceneMapLayoutId];
            for (int i = 0; i < mapBlockIdList.Count; ++i)
            {
                var museumBlockModel = GetMuseumBlock(mapBlockIdList[i]);
                var museumBlock = new UserMuseumBlock(museumBlockModel);
                // Each block is unlocked and gets one user slot for each map slot in its
                // definition.
                museumBlock.IsUnlocked = true;
                museumBlock.SlotList = museumBlock.MuseumBlock.MapSlotDictionary.Values.Select(x => new UserMapSlot { MapSlot = x }).ToList();
                // Blocks are laid out left to right around the origin: index 0 at -BlockWidth,
                // index 1 at 0, index 2 at +BlockWidth.
                museumBlock.Position = new Vector3(MapConfig.BlockWidth * (-1 + i), 0, 0);
                foreach (var slot in museumBlock.SlotList)
                {
                    // Decorations come from the player's current layout config for each slot's
                    // deco type; a slot with no config is logged and left without a decoration.
                    var config = GetUserMapLayoutConfig(CurrentLayoutId, slot.MapSlot.DecoType);
                    if (config != null)
                    {
                        slot.Decoration = GetDecoration(config.DecorationId);
                    }
                    else
                    {
                        Debug.LogError("null config: " + slot.MapSlot.DecoType);
                    }
                }
                museumBlocks.Add(museumBlock);
            }
            return museumBlocks;
        }

        public UserThief GetUserThief(int characterId)
        {
            if (UserThiefDictionary.ContainsKey(characterId))
            {
                return UserThiefDictionary[characterId];
            }
            return null;
        }

        public List<UserThief> GetUserThiefList()
        {
            return UserThiefDictionary.Values.ToList();
        }
        #endregion

        #region TicketService
        public float TicketSpawnTime
        {
            get
            {
                return GeneralConfig.TicketSpawnTime;
            }
        }

        public int MaxUserTicket
        {
            get
            {
                return GeneralConfig.MaxUserTicket;
            }
        }

        /// <summary>
        /// Kept in `PlayerPrefs` under a fixed key; Unity's `GetFloat` returns 0 when the key has
        /// never been set.
        /// </summary>
        public float SpawnTicketRemainTime
        {
            get
            {
                return PlayerPrefs.GetFloat("SpawnTicketRemainTime");
            }
            set
            {
                PlayerPrefs.SetFloat("SpawnTicketRemainTime", value);
            }
        }

        #endregion

        #region TranslationService

        private string _language;

        /// <summary>
        /// The setter acts only when the value changes: it saves the code to `PlayerPrefs` and
        /// raises `PropertyChanged`. Setting the same value again sends no notification.
        /// </summary>
        public string Language
        {
            get
            {
                return _language;
            }
            set
            {
                if(_language != value)
                {
                    _language = value;
                    PlayerPrefs.SetString("language", _language);
                    this.RaisePropertyChanged("Language", PropertyChanged);
                }
            }
        }

        /// <summary>
        /// Language detection runs only on the first call, guarded by `_isInitedTranslation`. The
        /// text dictionary is rebuilt on every call.
        /// </summary>
        public void InitTranslationText()
        {
            if(!_isInitedTranslation)
            {
                _isInitedTranslation = true;
                if(PlayerPrefs.HasKey("language"))
                {
                    // A saved choice takes priority over the device's system language.
                    Language = PlayerPrefs.GetString("language", "ENG");
                }
                else
                {
                    // Maps six system languages to their codes; any other language falls back to
                    // "ENG".
                    if(Application.systemLanguage == SystemLanguage.ChineseSimplified)
                    {
                        Language = "CH";
                    }
                    else if(Application.systemLanguage == SystemLanguage.ChineseTraditional)
                    {
                        Language = "ZH";
                    }
                    else if(Application.systemLanguage == SystemLanguage.Korean)
                    {
                        Language = "KO";
                    }
                    else if (Application.systemLanguage == SystemLanguage.Japanese)
                    {
                        Language = "JP";
                    }
                    else if (Application.systemLanguage == SystemLanguage.French)
                    {
                        Language = "FR";
                    }
                    else if (Application.systemLanguage == SystemLanguage.German)
                    {
                        Language = "DE";
                    }
                    else
                    {
                        Language = "ENG";
                    }
                }
            }
            // Groups all rows by `Key` and keeps the non-empty texts from the column for the
            // current language. An unrecognized code matches no case and leaves the existing
            // dictionary unchanged.
            switch(_language)
            {
                case "ENG":
                    {
                        _translationDictionary = Connection.Table<TranslationText>().GroupBy(x => x.Key).ToDictionary(x => x.Key, x => x.Select(y => y.EnglishText).Where(z => z.Length > 0).ToList());
                    }
                    break;
                case "CH":
                    {
                        _translationDictionary = Connection.Table<TranslationText>().GroupBy(x => x.Key).ToDictionary(x => x.Key, x => x.Select(y => y.SimplifiedChineseText).Where(z => z.Length > 0).ToList());
                    }
                    break;
                case "ZH":
                    {
                        _translationDictionary = Connection.Table<TranslationText>().GroupBy(x => x.Key).ToDictionary(x => x.Key, x => x.Select(y => y.TraditionalChineseText).Where(z => z.Length > 0).ToList());
                    }
                    break;
                case "KO":
                    {
                        _translationDictionary = Connection.Table<TranslationText>().GroupBy(x => x.Key).ToDictionary(x => x.Key, x => x.Select(y => y.KoreanText).Where(z => z.Length > 0).ToList());
                    }
                    break;
                case "JP":
                    {
                        _translationDictionary = Connection.Table<TranslationText>().GroupBy(x => x.Key).ToDictionary(x => x.Key, x => x.Select(y => y.JapaneseText).Where(z => z.Length > 0).ToList());
                    }
                    break;
                case "DE":
                    {
                        _translationDictionary = Connection.Table<TranslationText>().GroupBy(x => x.Key).ToDictionary(x => x.Key, x => x.Select(y => y.GermanText).Where(z => z.Length > 0).ToList());
                    }
                    break;
                case "FR":
                    {
                        _translationDictionary = Connection.Table<TranslationText>().GroupBy(x => x.Key).ToDictionary(x => x.Key, x => x.Select(y => y.FrenchText).Where(z => z.Length > 0).ToList());
                    }
                    break;
                // Maps each key to a list holding the key itself, so the UI shows raw keys instead
                // of translations.
                case "CheatTestLanguage":
                    {
                        _translationDictionary = Connection.Table<TranslationText>().GroupBy(x => x.Key).ToDictionary(x => x.Key, x => new List<string>{x.Key});
                    }
                    break;
            }
        }

        /// <summary>
        /// Because the `Language` setter saves to `PlayerPrefs` first, even a first call to
        /// `InitTranslationText` reads back this same code before rebuilding.
        /// </summary>
        public void SetLanguage(string language)
        {
            Language = language;
            InitTranslationText();
        }
        
        /// <summary>
        /// Returns the first non-empty text for the key. A missing key, or a key whose texts are
        /// all empty in this language, gives `string.Empty` rather than null.
        /// </summary>
        public string GetTranslatedText(string key)
        {
            if(_translationDictionary.ContainsKey(key))
            {
                var text = _translationDictionary[key].FirstOrDefault();
                if(text == null || text.Length == 0)
                {
                    return string.Empty;
                }
                return text;
            }
            return string.Empty;
        }
        #endregion

    }
}
