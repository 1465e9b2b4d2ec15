/*
 * Declares the state shared across the partial UserService class, whose single instance implements
 * more than thirty service interfaces at once. Most regions pair records whose type has no User
 * prefix with User-prefixed records, each in its own collection. Most collections are dictionaries
 * keyed by int; a few are keyed by string or long, and some are nested two or three levels deep.
 * No field has an initializer, so every collection and object field starts null, the ints start at
 * 0 and the bool at false until other members assign them.
 */
namespace LORVAFEN.Service
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using Melsatra.Data;
    using Melsatra.TapjoyService;
    using Melsatra.FacebookService;
    using Melsatra.IapService;
    using Melsatra.TimeManagementService;
    using Melsatra.TrackEventService;
    using UnityEngine;
    using LORVAFEN.Models;

    using U = LORVAFEN.Utils;
    using Melsatra;

    public partial class UserService : IUserDataService,
                           IStatService, IRequestService, IScriptService, ICharacterService,
                           IGemRecoveryService, ICaretakerService, ICaretakerSkillService, IMapService, IArtifactService, IGachaService, IArtifactUpgradeService,
                           IMapActionService, ITapVisitorService, IThiefService, IGeneralConfigService, IDialogueService, IChallengeService, IIapDataService, INotifyPropertyChanged,
                           ITicketService,ITutorialService, IMuseumUpgradeService, IIapService, ICheatService, IDecorationService, IIncomeService, IPresentService, IVisitorService, IIncomeBonusVideoService,
                               ITranslationService, IFacebookInviteService
                           , IAuctionService, IAuctionHouseService
                           , ITrendService
                           , IAchievementService
                           , ICloudService
    {
        #region Achievement

        private Dictionary<int, Achievement> _achievementDictionary;

        private Dictionary<int, AchievementType> _AchievementTypeDictionary;

        private Dictionary<int, UserAchievement> _userAchievementDictionary;

        private Dictionary<int, UserAchievementType> _userAchievementTypeDictionary;

        #endregion

        #region Artifact
        private Dictionary<int, Artifact> _artifactDict;
        private Dictionary<int, ArtifactCost> _artifactCostDict;
        private Dictionary<int, ArtifactPricing> _artifactPricingDict;

        private Dictionary<int, UserArtifact> _userArtifactDict;
        /// <summary>
        /// Each int key maps to a list, so one key can hold several UserMapArtifact entries;
        /// readers must handle both a missing key and a present key with an empty list.
        /// </summary>
        private Dictionary<int, List<UserMapArtifact>> _userMapArtifactDict;
        
        private Dictionary<int, ArtifactPayoutMultiplier> _ArtifactPayoutMultiplierDict;

        private Dictionary<int, ArtifactLevel> _ArtifactLevelDict;

        #endregion

        #region Auction

        private Dictionary<int, Auction> _auctionDictionary;
        /// <summary>
        /// Same one-key-to-many pattern as the map artifact dictionary: a key may be absent or may
        /// hold an empty list.
        /// </summary>
        private Dictionary<int, List<AuctionDetail>> _auctionDetailDictionary;
        private Dictionary<int, AuctionNpc> _auctionNpcDictionary;
        private Dictionary<int, AuctionPoolItem> _AuctionPoolItemDict;
        /// <summary>
        /// Maps an int to a list of ints rather than to records; the values share the int type of
        /// the pool item dictionary's keys above.
        /// </summary>
        private Dictionary<int, List<int>> _auctionPoolDict;
        private Dictionary<int, List<AuctionRigging>> _auctionRiggingDictionary;

        /// <summary>
        /// Kept as a List rather than a dictionary, so finding one UserAuction means a linear scan,
        /// and the collection itself does not prevent duplicates.
        /// </summary>
        private List<UserAuction> _userAuctionList;
        /// <summary>
        /// Two-level dictionary: an outer int key selects an inner dictionary, whose int key
        /// selects a UserAuctionPoolItem; the inner dictionary can be missing for a given outer
        /// key, so both lookups need a check.
        /// </summary>
        private Dictionary<int, Dictionary<int, UserAuctionPoolItem>> _UserAuctionPoolItemDict;
        private Dictionary<int, UserAuctionRigging> _userAuctionRiggingDict;

        /// <summary>
        /// These two ints have no initializer and default to 0, unlike the reference fields around
        /// them, which default to null.
        /// </summary>
        private int _triggerCompleteAuction;
        private int _triggerAuctionEnterable;

        private Dictionary<int, AuctionEvent> _auctionEventDictionary;
        private Dictionary<int, List<AuctionEventOutcome>> _auctionEventOutcomeDict;
        private Dictionary<int, List<AuctionEventChance>> _auctionEventChanceDict;

        #endregion

        #region Caretaker
        private Dictionary<int, Caretaker> _caretakerDict;
        private Dictionary<int, CaretakerSlot> _caretakerSlotDict;
        private Dictionary<int, UserCaretaker> _userCaretakerDict;
        private Dictionary<int, UserCaretakerSlot> _userCaretakerSlotDict;
        /// <summary>
        /// A single IUserCaretaker rather than a collection; it is null until assigned, so readers
        /// must check it before use.
        /// </summary>
        private IUserCaretaker _triggerGainCaretaker;

        private Dictionary<int, CaretakerSkill> _caretakerSkillDict;
        /// <summary>
        /// Keyed by string, while the skill dictionary above is keyed by int, so a level lookup
        /// needs the matching string key rather than an int.
        /// </summary>
        private Dictionary<string, CaretakerSkillLevel> _caretakerSkillLevelDict;
        private Dictionary<int, UserCaretakerSkill> _userCaretakerSkillDict;

        #endregion

        #region Challenge

        private Dictionary<int, Challenge> _challengeDict;
        private Dictionary<int, ChallengePage> _challengePageDict;
        private Dictionary<int, ChallengePageTarget> _challengePageTargetDict;

        /// <summary>
        /// These two map strings to ints, unlike the int-keyed page and target dictionaries above;
        /// their int values have the same type as those dictionaries' keys.
        /// </summary>
        private Dictionary<string, int> _challengePageLookupDict;
        private Dictionary<string, int> _challengePageTargetLookupDict;

        private Dictionary<int, UserChallenge> _userChallengeDict;
        private Dictionary<int, UserChallengePage> _userChallengePageDict;

        #endregion

        private Dictionary<int, Character> _characterDictionary;

        /// <summary>
        /// Held as the ISQLiteDatabaseService interface, so any implementation of that interface
        /// can be assigned here.
        /// </summary>
        private ISQLiteDatabaseService _sqliteDatabaseService;

        
        #region Decoration
        private Dictionary<int, Decoration> _decorationDict;
        private Dictionary<string, DecorationType> _decorationTypeDict;
        /// <summary>
        /// Nested dictionary: an int key selects a string-keyed dictionary of MapDecoConfig;
        /// _userMapDecorationDict below uses the same int-then-string shape for UserMapDecoration.
        /// </summary>
        private Dictionary<int, Dictionary<string, MapDecoConfig>> _mapLayoutConfigDict;

        private Dictionary<int, UserDecoration> _userDecorationDict;
        private Dictionary<int, Dictionary<string, UserMapDecoration>> _userMapDecorationDict;

        #endregion

        #region Dialogue

        private Dictionary<int, List<Dialogue>> _dialogueSetDictionary;

        #endregion

        #region FacebookInvite
        private Dictionary<int, FacebookInviteReward> _facebookInviteRewardDict;
        private Dictionary<int, UserFacebookInviteReward> _userFacebookInviteRewardDict;

        #endregion

        #region Gacha

        private Dictionary<int, Gacha> _gachaDictionary;
        private Dictionary<int, List<GachaCost>> _gachaCostDictionary;
        private Dictionary<int, GachaDuplicate> _gachaDuplicateDict;
        private Dictionary<int, UserGacha> _userGachaDictionary;

        #endregion

        #region GemToTime/Coin

        private Dictionary<int, GemToTime> _gemToTimeDictionary;
        private Dictionary<int, GemToCoin> _gemToCoinDictionary;
        /// <summary>
        /// Dictionary&lt;TKey,TValue&gt; gives no guaranteed enumeration order; these two int lists
        /// are kept beside the dictionaries above and use the same key type.
        /// </summary>
        private List<int> _gemToTimeOrderList;
        private List<int> _gemToCoinOrderList;

        #endregion

        #region GeneralConfig
        private GeneralConfig _generalConfig;
        private AuctionConfig _AuctionConfig;
        #endregion

        #region IAPPurchase (IapStore / ShopCoinBase)
        private Dictionary<int , IapStore> _iapStoreDictionary;
        private Dictionary<int , UserIapStore> _userIapStoreDictionary;
        private Dictionary<int , ShopCoinBase> _shopCoinBaseDictionary;
        /// <summary>
        /// Keyed by long, the only long-keyed dictionary here; _IapCoinBaseLookupList below holds
        /// values of that same long type.
        /// </summary>
        private Dictionary<long , IapCoinBase> _IapCoinBaseDictionary;
        private List<long> _IapCoinBaseLookupList;
        private List<int> _allIapIdList;
        private List<int> _storeIapList;
        #endregion

        #region Mapaction
        private Dictionary<string , List<int>> _decoToMapActionIdDict;
        private Dictionary<int , MapAction> _mapActionDict;
        /// <summary>
        /// Three levels deep: two int lookups reach a list of MapActionChance, so either level can
        /// be absent and the final list can be empty.
        /// </summary>
        private Dictionary<int , Dictionary<int , List<MapActionChance>>> _mapActionChanceDict;
        private Dictionary<int, MapCharacterSlot> _mapCharacterSlotDict;

        private Dictionary<int, UserMapAction> _userMapActionDict;
        private Dictionary<int, List<int>> _mapActionLookupDict;

        private Dictionary<int, List<int>> _waypointActionIdsDict;
        /// <summary>
        /// Public const, so its value 1 is compiled into every caller that reads it, and changing
        /// it requires those callers to be rebuilt.
        /// </summary>
        public const int DefaultMapLayoutId = 1;

        #endregion

        #region MapPath

        private Dictionary<string , MapSlotConfig> _mapSlotConfigDict;
        private Dictionary<int , MuseumBlock> _museumBlockDict;
        private Dictionary<int , List<int>> _mapLayoutDict;

        /// <summary>
        /// A single MapPath object rather than a collection; it stays null until assigned.
        /// </summary>
        private MapPath _mapPath;

        #endregion

        #region MapConfig

        private Dictionary<int , Dictionary<string , UserMapDecoConfig>> _UserMapDecoConfigDict;

        #endregion

        #region MapChangeLog

        /// <summary>
        /// A list, so entries keep insertion order, unlike the dictionaries around it.
        /// </summary>
        private List<MapChangeLog> _mapChangeLog;

        #endregion

        #region MuseumUpgrade

        private Dictionary<int , MuseumUpgrade> _museumUpgradeDict;
        private Dictionary<int , Dictionary<int , MuseumUpgradeLevel>> _museumUpgradeLevelDict;
        private Dictionary<int , UserMuseumUpgrade> _userMuseumUpgradeDict;

        #endregion

        #region NPC
        private Dictionary<int, Npc> _npcDictionary;
        private Dictionary<int, UserNpc> _userNpcDictionary;
        #endregion

        #region Present

        private Dictionary<int , Present> _presentDictionary;
        private Dictionary<int , PresentConfig> _presentConfigDictionary;
        private Dictionary<int , UserPresent> _userPresentDictionary;

        #endregion

        #region Request

        private Dictionary<int , Request> _requestDictionary;
        private Dictionary<int , List<RequestRequirement>> _requestRequirementDictionary;
        private Dictionary<int , List<RequestTargetPool>> _requestTargetPoolDictionary;
        private Dictionary<int , List<RequestRewardPool>> _requestRewardPoolDictionary;
        private Dictionary<int , ExploreLocation> _exploreLocationDictionary;
        private Dictionary<int , RequestRewardCaretaker> _requestRewardCaretakerDictionary;

        private Dictionary<int , UserRequest> _userRequestDictionary;
        private Dictionary<int , UserDeliverRequest> _userDeliverRequestDict;

        #endregion

        #region Script
        private Dictionary<int , List<ScriptSlide>> _scriptDictionary;

        #endregion

        #region Stat / Statistic
        /// <summary>
        /// The fully qualified interface name resolves to the Melsatra.TapjoyService namespace
        /// whatever other namespaces are imported.
        /// </summary>
        private Melsatra.TapjoyService.ITapjoyService _tapjoyService;
        private ITrackEventService _trackEventService;
        private UserStat _userStat;
        private List <TapVisitorReward> _tapVisitorRewardList;
        #endregion

        #region Thief
        /// <summary>
        /// Private const 2, separate from the public DefaultMapLayoutId of 1, and not visible
        /// outside this class.
        /// </summary>
        private const int ThiefCutsceneMapLayoutId = 2;
        private Dictionary<int , Thief> _thiefDictionary;
        private Dictionary<int , UserThief> _userThiefDictionary;

        #endregion

        #region Translation
        /// <summary>
        /// Each string key maps to a list of strings, so one key can carry several strings.
        /// </summary>
        private Dictionary<string , List<string>> _translationDictionary;
        /// <summary>
        /// Starts false because it has no initializer.
        /// </summary>
        private bool _isInitedTranslation;

        #endregion

        #region Trend

        private Dictionary<int , UserMapTrend> _userMapTrendDictionary;
        /// <summary>
        /// A single UserMapTrend held apart from _userMapTrendDictionary; as a reference it can
        /// point at the same object that is also stored as a value in that dictionary.
        /// </summary>
        private UserMapTrend _currentMapTrend;
        #endregion

        #region Tutorial
        private Dictionary<string , Tutorial> _tutorialDict;
        private Dictionary<string , List<TutorialTooltipDialogue>> _tutorialTooltipDialogueDict;
        private List<int> _tutorialArtifactList;

        #endregion
        
        #region UserData

        private UserData _userData;

        #endregion

        #region Visitor

        /// <summary>
        /// Two lists with the same element type are kept side by side; neither is initialized here,
        /// so both are null until assigned.
        /// </summary>
        private List <Visitor> _visitorList;
        private List <Visitor> _visitorPool;

        #endregion
    }
}
