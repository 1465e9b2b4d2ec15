/*
 * Runs one auction session as a state machine driven by ChangeState and OnEnterState, which store
 * the new state on CurrentAuction and run that state's setup, often chaining straight into the
 * next state. StartAuction and StartPreviewTutorialAuction build the auction through the house
 * controller, reset the per-slot bid results, prepare the preview artifacts and enter Init.
 * ProgressTime, given elapsed seconds by its caller, counts down CurrentAuction.RemainTime, the
 * preview timer and the queued NPC bid attempts, and moves to the next state when a countdown
 * expires; UI clicks enter through the On...Clicked methods. Views learn of every change through
 * setters that raise PropertyChanged, and FinishAuction settles coins and artifacts before
 * clearing CurrentAuction.
 */
namespace LORVAFEN.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LORVAFEN.Models;
    using LORVAFEN.Service;
    using LORVAFEN.Views;
    using UnityEngine;
    using static LORVAFEN.Views.Popup;
    using System.ComponentModel;

    /// <summary>
    /// Holds at most one auction at a time in CurrentAuction, which the start methods set and
    /// FinishAuction clears to null; the state handlers and click handlers read it without a null
    /// check, so they assume an auction is active.
    /// </summary>
    public class AuctionPreviewArtController : Disposable, IAuctionController
                                             , IAuctionPreviewController, INotifyPropertyChanged
    {
        /// <summary>
        /// Upper bound for how many NPCs quip at once; Random.Range(1, MaxQuipNpcCount + 1) on ints
        /// excludes its upper bound, so the roll is 1 or 2, then capped by the participant count.
        /// </summary>
        private const int MaxQuipNpcCount = 2;
        /// <summary>
        /// Lower and upper bounds of the clamp SetupBidReactionTimes applies after adding
        /// BonusDecisiveness, so a computed 115 becomes 99 and -40 becomes 1.
        /// </summary>
        private const int MinDecisiveness = 1;
        private const int MaxDecisiveness = 99;
        /// <summary>
        /// Divisor for scaling intro length: three intro lines give the full IntroTime, while the
        /// tutorial's single line gives one third of it.
        /// </summary>
        private const int IntroMaxDialogueCount = 3;
        /// <summary>
        /// Pending NPC bids, each with its own countdown; rebuilt whenever bidding (re)starts and
        /// emptied whenever a bid lands, because the attempts were computed against the old highest
        /// bid.
        /// </summary>
        private List<BidAttempt> _bidAttemptPool;
        private IUserAuction _triggerCompleteAuction;
        private AuctioneerDialogue _auctioneerText;
        private bool _isShowAuctionView;
        private IUserAuctionItem _displayedAuctionItem;
        private List<UserAuctionNpc> _participantList;
        private UserAuctionNpc _lastBidder;
        private BidResult _triggerUpdateBidResult;
        private int _triggerLoadPlayer;
        private string _triggerLoadAuctioneer;
        private string _triggerAuctioneerAnimation;
        private AuctionState _triggerAuctionStateChanged;
        private bool _triggerRaiseHammer;
        /// <summary>
        /// Index into the participant list of the NPC whose quip bubble should show.
        /// </summary>
        private int _TriggerQuipBubble;
        /// <summary>
        /// How far the bidding commentary has progressed; CheckAuctioneerDialog compares it by enum
        /// order against Bid1, Bid2 and Bid3, and it is reset to None in Init and Intro and set to
        /// NewBid after every bid.
        /// </summary>
        private AuctionDialogType _bidDialogIndex;
        /// <summary>
        /// Position in PreviewArtifactList of the preview currently shown; the click handlers move
        /// it before the curtain animation and UpdatePreviewArtifact reads it afterwards.
        /// </summary>
        private int _CurrentPreviewIndex;
        private List<PreviewArtifact> _PreviewArtifactList;
        /// <summary>
        /// Preview countdown in seconds, reset from PreviewTime by InitPreviewArtifact and, when
        /// going back is not allowed, by every preview switch.
        /// </summary>
        private float _PreviewRemainTime;
        private PreviewArtifact _TriggerUpdatePreview;

        /// <summary>
        /// Only stores the injected services and reads configuration; no auction exists until a
        /// start method runs.
        /// </summary>
        public AuctionPreviewArtController(IUserDataService userDataService, IAuctionService auctionService, IViewManager viewManager, IAuctionHouseController auctionHouseController, ITranslationService translationService, IRequestController requestController, IArtifactController artifactController, IStatService statService)
        {
            this.AuctionService = auctionService;
            this.UserDataService = userDataService;
            this.ViewManager = viewManager;
            this.AuctionHouseController = auctionHouseController;
            this.TranslationService = translationService;
            this.RequestController = requestController;
            this.ArtifactController = artifactController;
            this.StatService = statService;

            this.AuctionConfig = this.AuctionService.AuctionConfig;
            // The timer flag is read once here, so later changes to the service's config do not
            // affect it, even though the tutorial start re-reads AuctionConfig itself.
            this.IsTimerEnabled = AuctionConfig.EnableTimer;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #region Services
        private IUserDataService UserDataService { get; set; }
        private IAuctionService AuctionService { get; set; }
        private IViewManager ViewManager { get; set; }
        private IAuctionHouseController AuctionHouseController { get; set; }
        private ITranslationService TranslationService { get; set; }
        private IRequestController RequestController { get; set; }
        private IArtifactController ArtifactController { get; set; }
        private IStatService StatService { get; set; }
        #endregion Services
        #region IAuctionController

        public bool IsPaused { get; protected set; }

        public bool IsTutorial { get; protected set; }

        public UserMapAuction CurrentAuction { get; protected set; }

        public AuctionConfig AuctionConfig { get; protected set; }

        /// <summary>
        /// Created on first access, so callers can Clear, Add and iterate without a null check.
        /// </summary>
        public List<BidAttempt> BidAttemptPool
        {
            get
            {
                if (_bidAttemptPool == null)
                {
                    _bidAttemptPool = new List<BidAttempt>();
                }
                return _bidAttemptPool;
            }
        }

        public UserAuctionNpc PlayerEntity { get; protected set; }        

        #endregion IAuctionController

        
        /// <summary>
        /// Like the other Trigger... properties, the setter only stores the value and announces it
        /// under the property's name; listeners react to the notification rather than polling the
        /// field.
        /// </summary>
        public IUserAuction TriggerCompleteAuction
        {
            get{ return _triggerCompleteAuction; }
            set
            {
                _triggerCompleteAuction = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "TriggerCompleteAuction", PropertyChanged);
            }
        }

        public AuctioneerDialogue AuctioneerText
        {
            get{ return _auctioneerText; }
            set
            {
                _auctioneerText = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "AuctioneerText", PropertyChanged);
            }
        }

        /// <summary>
        /// Backed by _isShowAuctionView and switched by ShowAuctionMap and HideAuctionMap.
        /// </summary>
        public bool IsShowAuctionMap
        {
            get{ return _isShowAuctionView; }
            set
            {
                _isShowAuctionView = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "IsShowAuctionMap", PropertyChanged);
            }
        }

        /// <summary>
        /// Set to the current item each time Init runs, so views switch item display per lot.
        /// </summary>
        public IUserAuctionItem DisplayedAuctionItem
        {
            get{ return _displayedAuctionItem; }
            set
            {
                _displayedAuctionItem = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "DisplayedAuctionItem", PropertyChanged);
            }
        }

        /// <summary>
        /// Assigned from the auction in Init; the NpcLeave event sets it to null before emptying
        /// the auction's own list.
        /// </summary>
        public List<UserAuctionNpc> ParticipantList
        {
            get{ return _participantList; }
            set
            {
                _participantList = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "ParticipantList", PropertyChanged);
            }
        }

        /// <summary>
        /// Set on every accepted bid, player or NPC, after the auction's highest-bid fields are
        /// updated.
        /// </summary>
        public UserAuctionNpc LastBidder
        {
            get{ return _lastBidder; }
            set
            {
                _lastBidder = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "LastBidder", PropertyChanged);
            }
        }

        /// <summary>
        /// SetBidResult assigns a fresh BidResult for every slot change, so one notification is
        /// raised per slot, including the batch raised at start for every configured slot.
        /// </summary>
        public BidResult TriggerUpdateBidResult
        {
            get{ return _triggerUpdateBidResult; }
            set
            {
                _triggerUpdateBidResult = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "TriggerUpdateBidResult", PropertyChanged);
            }
        }

        /// <summary>
        /// Carries the user's character id at auction start.
        /// </summary>
        public int TriggerLoadPlayer
        {
            get{ return _triggerLoadPlayer; }
            set
            {
                _triggerLoadPlayer = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "TriggerLoadPlayer", PropertyChanged);
            }
        }

        /// <summary>
        /// Carries the auctioneer prefab name from the generated auction.
        /// </summary>
        public string TriggerLoadAuctioneer
        {
            get{ return _triggerLoadAuctioneer; }
            set
            {
                _triggerLoadAuctioneer = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "TriggerLoadAuctioneer", PropertyChanged);
            }
        }

        public string TriggerAuctioneerAnimation
        {
            get{ return _triggerAuctioneerAnimation; }
            set
            {
                _triggerAuctioneerAnimation = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "TriggerAuctioneerAnimation", PropertyChanged);
            }
        }

        /// <summary>
        /// Assigned at the end of OnEnterState, after the state's own handler and any states it
        /// chained into have already run.
        /// </summary>
        public AuctionState TriggerAuctionStateChanged
        {
            get{ return _triggerAuctionStateChanged; }
            set
            {
                _triggerAuctionStateChanged = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "TriggerAuctionStateChanged", PropertyChanged);
            }
        }

        /// <summary>
        /// Raised to true when the last bidding commentary (Bid3) shows and lowered on entering
        /// Intro and Bidding, so each new bid lowers it again.
        /// </summary>
        public bool TriggerRaiseHammer
        {
            get{ return _triggerRaiseHammer; }
            set
            {
                _triggerRaiseHammer = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "TriggerRaiseHammer", PropertyChanged);
            }
        }

        /// <summary>
        /// Set once per NPC chosen to quip, with that NPC's index in the participant list.
        /// </summary>
        public int TriggerQuipBubble
        {
            get { return _TriggerQuipBubble; }
            set
            {
                _TriggerQuipBubble = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "TriggerQuipBubble", PropertyChanged);
            }
        }

        #region IAuctionPreviewController
        /// <summary>
        /// True only while an auction exists and sits in the Bidding state; during BidPlaced the
        /// state is briefly BidPlaced before returning to Bidding.
        /// </summary>
        public bool CanPlaceBid
        {
            get
            {
                if (CurrentAuction == null)
                {
                    return false;
                }
                return CurrentAuction.State ==  AuctionState.Bidding;
            }
        }
        
        /// <summary>
        /// Passed straight from configuration; UpdatePreviewArtifact also uses it to decide whether
        /// switching previews restarts the timer.
        /// </summary>
        public bool CanPreviewPrevious
        {
            get { return this.AuctionConfig.CanPreviewPrevious; }
        }

        public int CurrentPreviewIndex
        {
            get { return _CurrentPreviewIndex; }
            set
            {
                _CurrentPreviewIndex = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "CurrentPreviewIndex", PropertyChanged);
            }
        }

        /// <summary>
        /// Counts the entries actually in the list, which InitPreviewArtifact builds from the
        /// auction's Choices or from an override list.
        /// </summary>
        public int TotalPreviewCount
        {
            get
            {
                return PreviewArtifactList.Count;
            }
        }

        /// <summary>
        /// Created on first access; the setter is used by InitPreviewArtifact to swap in the
        /// shuffled copy.
        /// </summary>
        public List<PreviewArtifact> PreviewArtifactList
        {
            get
            {
                if(_PreviewArtifactList == null)
                {
                    _PreviewArtifactList = new List<PreviewArtifact>();
                }
                return _PreviewArtifactList;
            }
            set { _PreviewArtifactList = value; }
        }

        /// <summary>
        /// Fixed from AuctionConfig.EnableTimer in the constructor; when false, the preview stage
        /// only ends through OnAuctionStartClicked.
        /// </summary>
        public bool IsTimerEnabled { get; protected set; }

        public float PreviewTime { get; protected set; }

        public float PreviewRemainTime
        {
            get { return this._PreviewRemainTime; }
        }

        /// <summary>
        /// Reset to false by both start methods and set by BeginPreviewTimer; ProgressTime counts
        /// the preview down only while it is true.
        /// </summary>
        public bool IsBeginPreviewTimer { get; protected set; }

        public PreviewArtifact TriggerUpdatePreview
        {
            get { return _TriggerUpdatePreview; }
            set
            {
                _TriggerUpdatePreview = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "TriggerUpdatePreview", PropertyChanged);
            }
        }

        /// <summary>
        /// Duration given to CurtainOpen; CurtainClose uses this plus 0.1 seconds, 1.6 in total.
        /// </summary>
        public float CurtainAnimationLength
        {
            get
            {
                return 1.5f;
            }
        }

        /// <summary>
        /// Each preview switch is a close half and an open half of this length, so one switch takes
        /// about 0.5 seconds plus the frames in which ProgressTime notices each expiry.
        /// </summary>
        public float PreviewAnimationHalfLength
        {
            get
            {
                return 0.25f;
            }
        }

        /// <summary>
        /// Enters the auction, generates its details and, only when that succeeds, publishes the
        /// HUD, auctioneer and player, marks the bid-result slots and prepares previews before
        /// entering Init; on failure it logs and leaves CurrentAuction unchanged.
        /// </summary>
        public void StartAuction(int auctionId, List<UserAuctionItem> overrideList = null)
        {
            // Selects the non-tutorial paths: CurtainOpen leads to Intro, the intro gets all three
            // lines and the preview timer may end the preview.
            this.IsTutorial = false;
            IsBeginPreviewTimer = false;

            this.AuctionHouseController.EnterAuction(auctionId);
            UserMapAuction currAuction = this.AuctionHouseController.GenerateAuctionDetails(auctionId, overrideList);

            if (currAuction != null)
            {
                this.CurrentAuction = currAuction;
                this.ViewManager.GoToAuctionHUDView(currAuction);
                this.TriggerLoadAuctioneer = currAuction.AuctioneerPrefab;
                this.TriggerLoadPlayer = this.UserDataService.UserCharacterId;
                // Marks every configured slot: with AuctionMaxItems 5 and three items, slots 0 to
                // 2 become Undecided and 3 to 4 NoItem, without animation.
                for (var i = 0; i < this.AuctionConfig.AuctionMaxItems; i++)
                {
                    this.SetBidResult(i, i<CurrentAuction.AuctionItemList.Count()? BidResult.StateEnum.Undecided : BidResult.StateEnum.NoItem, false);
                }
                // Must follow the CurrentAuction assignment, because InitPreviewArtifact reads the
                // auction id and the current item from it.
                InitPreviewArtifact();
                this.ChangeState(AuctionState.Init);
            }
            else
            {
                Debug.LogError("Failed to Start Auction");
            }
        }

        /// <summary>
        /// Tutorial variant of StartAuction: the same setup, but it re-reads AuctionConfig and
        /// replaces the random previews with a fixed, unshuffled list of two fakes followed by the
        /// real item.
        /// </summary>
        public void StartPreviewTutorialAuction(int auctionId, List<UserAuctionItem> overrideList = null)
        {
            this.IsTutorial = true;
            IsBeginPreviewTimer = false;

            this.AuctionHouseController.EnterAuction(auctionId);
            UserMapAuction currAuction = this.AuctionHouseController.GenerateAuctionDetails(auctionId, overrideList);

            if (currAuction != null)
            {
                this.CurrentAuction = currAuction;
                this.AuctionConfig = this.AuctionService.AuctionConfig;
                this.ViewManager.GoToAuctionHUDView(currAuction);
                this.TriggerLoadAuctioneer = currAuction.AuctioneerPrefab;
                this.TriggerLoadPlayer = this.UserDataService.UserCharacterId;
                for (var i = 0; i < this.AuctionConfig.AuctionMaxItems; i++)
                {
                    this.SetBidResult(i, i < CurrentAuction.AuctionItemList.Count() ? BidResult.StateEnum.Undecided : BidResult.StateEnum.NoItem, false);
                }

                // Looks up the current item's artifact to learn how many fake patterns it has;
                // AuctionItemValue is used as the artifact id.
                Artifact artifact = this.ArtifactController.GetArtifact((int)CurrentAuction.CurrentItem.AuctionItemValue);
                // Each fake gets its pattern only if the artifact has that many, otherwise pattern
                // 0; with FakePatternCount 1 the list is fake 1, fake 0, real.
                List<PreviewArtifact> overridePatternList = new List<PreviewArtifact>()
                {
                    new PreviewArtifact() {IsFake = true, FakePattern = artifact.FakePatternCount >= 1 ? 1 : 0},
                    new PreviewArtifact() {IsFake = true, FakePattern = artifact.FakePatternCount >= 2 ? 2 : 0},
                    new PreviewArtifact() {IsFake = false, FakePattern = 0},
                };

                // An override list is used as given and not shuffled, so the real item is always
                // the third preview in the tutorial.
                InitPreviewArtifact(overridePatternList);
                this.ChangeState(AuctionState.Init);
            }
            else
            {
                Debug.LogError("Failed to Start Auction");
            }
        }

        /// <summary>
        /// Settles the auction only when an auction with an inventory exists: charges the
        /// accumulated spend once, grants the non-fake purchases at their purchase price, completes
        /// the auction, shows the result or a nothing-won popup, then enters Leave and drops the
        /// auction.
        /// </summary>
        public void FinishAuction()
        {
            if (this.CurrentAuction != null && this.CurrentAuction.PlayerInventory != null)
            {
                // PlayerSpendCoin is the sum of every winning bid from OnEnterSoldState, charged
                // here in one call rather than per item.
                this.UserDataService.Spend("Coin", this.CurrentAuction.PlayerSpendCoin, true);
                // ToList builds a new list, so the result view gets its own list of the purchased
                // items.
                List<IUserAuctionItem> inventoryCopy = this.CurrentAuction.PlayerInventory.Cast<IUserAuctionItem>().ToList();
                foreach(var item in inventoryCopy)
                {
                    // Fake items are not granted, yet their price was already added to
                    // PlayerSpendCoin and charged above.
                    if (!item.IsFake)
                    {
                        // The item type string decides how a purchase is granted; only "Artifact"
                        // is handled, anything else is logged and skipped.
                        switch (item.AuctionItemType)
                        {
                            case "Artifact":
                                this.ArtifactController.GainArtifact((int)item.AuctionItemValue, "Auction", item.PurchasePrice);
                                break;
                            default:
                                Debug.LogError("Currently doesn't support auction items other than artifact");
                                break;
                        }
                    }
                }

                // Complete the auction
                this.AuctionHouseController.CompleteAuction(this.CurrentAuction.AuctionId);

                // Counts the original inventory, fakes included, so buying only fakes still leads
                // to the result view rather than the nothing-won popup.
                if (this.CurrentAuction.PlayerInventory.Count > 0)
                {
                    // Go to result
                    this.ViewManager.GoToAuctionResultView(inventoryCopy);
                }
                else
                {
                    // Player Got Nothing From Auction
                    this.ViewManager.ShowConfirmPopupWithTargetCharacterAnimation(
                        this.TranslationService.GetTranslatedText("AuctionResultGotNothing_Title"),
                        this.TranslationService.GetTranslatedText("AuctionResultGotNothing_Desc"),
                        Character.WilfredCharacterId, new List<CallBackIndex> { CallBackIndex.OK }, null, null, 0L, (index) => {
                        // The popup's callback returns to the game view whichever button index it
                        // receives.
                        this.ViewManager.GoToGameView();
                        }, "KnowledgeRelievedFront", new List<CallBackIndex> { CallBackIndex.OK });
                }
                // Leave has no entry handler, so OnEnterState only stores and announces it; this
                // must run before CurrentAuction is nulled, since OnEnterState writes the state
                // onto the auction.
                this.ChangeState(AuctionState.Leave);
                this.CurrentAuction = null;
            }
        }

        /// <summary>
        /// Advances timers by the elapsed time and does nothing while paused or with no auction. A
        /// state expires only on a tick that starts with RemainTime at or below zero: with 0.05
        /// seconds left and a 0.1 tick, this tick only decrements and the next one changes state.
        /// </summary>
        public void ProgressTime(float deltaTime)
        {
            if (this.IsPaused || this.CurrentAuction == null)
            { return; }
            switch (CurrentAuction.State)
            {
                case AuctionState.PreviewArtifact:
                case AuctionState.PreviewPrevCurtainOpen:
                case AuctionState.PreviewPrevCurtainClose:
                case AuctionState.PreviewNextCurtainOpen:
                case AuctionState.PreviewNextCurtainClose:
                {
                    // The preview timer keeps running through the preview curtain states, so
                    // switching previews does not stop the clock, and it only starts after
                    // BeginPreviewTimer.
                    if(_PreviewRemainTime > 0 && !IsPaused && IsBeginPreviewTimer)
                    {
                        _PreviewRemainTime -= Time.deltaTime;
                    }
                    break;
                }
            }

            if (this.CurrentAuction.RemainTime > 0)
            {
                this.CurrentAuction.RemainTime -= deltaTime;
                switch (this.CurrentAuction.State)
                {
                    case AuctionState.Bidding:
                        {
                            // At most one attempt fires per tick: PlaceBid clears the pool and
                            // re-enters Bidding, which rebuilds it, so the break stops the loop
                            // from walking a list that has just been replaced.
                            for (int i = 0; i < this.BidAttemptPool.Count; i++)
                            {
                                this.BidAttemptPool[i].RemainTime -= deltaTime;
                                if (this.BidAttemptPool[i].RemainTime <= 0)
                                {
                                    this.PlaceBid(this.BidAttemptPool[i]);
                                    break;
                                }
                            }
                            // Runs after the bid attempts, so a bid placed this tick has already
                            // reset RemainTime to the full BidTime before the commentary
                            // thresholds are checked.
                            this.CheckAuctioneerDialog();
                            break;
                        }
                    default:
                        break;
                }
            }
            else
            {
                // Reached when the current state's time has run out; each case picks the state
                // that follows.
                switch (this.CurrentAuction.State)
                {
                    case AuctionState.Intro:
                        this.ChangeState(AuctionState.PreviewArtifact);
                        break;
                    // Quipping ends with the auctioneer's closing line and then bidding opens.
                    case AuctionState.NpcQuip:
                        {
                            this.PopAuctioneerText(AuctionDialogType.QuipEnd, this.TranslationService.GetTranslatedText("AuctioneerQuipEndMessage").Replace("[NEW_LINE]", Environment.NewLine), true, false);
                            this.ChangeState(AuctionState.Bidding);
                            break;
                        }
                    // When bidding time runs out, any highest bidder wins the lot; with no bids it
                    // goes unsold.
                    case AuctionState.Bidding:
                        {
                            if (this.CurrentAuction.HighestBidder != null)
                            {
                                this.ChangeState(AuctionState.Sold);
                            }
                            else
                            {
                                this.ChangeState(AuctionState.NotSold);
                            }
                            break;
                        }
                    // The entry handlers of these states have already advanced CurrentItemIndex,
                    // so HasItem refers to the next lot; with none left, Init chains into
                    // ShowResult.
                    case AuctionState.Sold:
                    case AuctionState.NotSold:
                    case AuctionState.Skip:
                        if (this.CurrentAuction.HasItem)
                        {
                            this.ChangeState(AuctionState.CurtainClose);
                        }
                        else
                        {
                            this.ChangeState(AuctionState.Init);
                        }
                        break;
                    // After the result message has shown for ShowResultTime, the auction is
                    // settled.
                    case AuctionState.ShowResult:
                        this.FinishAuction();
                        break;
                    // The tutorial path waits in Tutorial until OnTutorialDialogueFinished,
                    // because Tutorial has no timeout case here.
                    case AuctionState.CurtainOpen:
                        if(!IsTutorial)
                        {
                            this.ChangeState(AuctionState.Intro);
                            break;
                        }
                        this.ChangeState(AuctionState.Tutorial);
                        break;
                    // Previews are rebuilt for the next lot before Init, as Init's event check and
                    // later stages read the new item's preview state.
                    case AuctionState.CurtainClose:
                        this.InitPreviewArtifact();
                        this.ChangeState(AuctionState.Init);
                        break;
                    // PreviewArtifact sets RemainTime to 0, so every tick lands here; the preview
                    // ends on its own only with the timer enabled outside the tutorial, and then
                    // goes straight to Bidding, skipping NpcQuip. Otherwise OnAuctionStartClicked
                    // ends it.
                    case AuctionState.PreviewArtifact:
                    {
                        if(IsTimerEnabled && !IsTutorial)
                        {      
                            if (_PreviewRemainTime <= 0) 
                            {
                                _PreviewRemainTime = 0;
                                this.ChangeState(AuctionState.Bidding);
                            }
                        }
                        break;
                    }
                    // A preview switch runs close curtain, SwitchPreviousPreview or
                    // SwitchNextPreview (which updates the shown preview), then open curtain, and
                    // finally back to PreviewArtifact.
                    case AuctionState.PreviewPrevCurtainClose:
                        this.ChangeState(AuctionState.SwitchPreviousPreview);
                        break;
                    case AuctionState.PreviewNextCurtainClose:
                        this.ChangeState(AuctionState.SwitchNextPreview);
                        break;
                    case AuctionState.PreviewPrevCurtainOpen:
                    case AuctionState.PreviewNextCurtainOpen:
                        this.ChangeState(AuctionState.PreviewArtifact);
                        break;
                }
            }
        }

        /// <summary>
        /// Public entry to the state machine; OnEnterState may call back into it, so one call can
        /// pass through several states before returning.
        /// </summary>
        public void ChangeState(AuctionState newState)
        {
            this.OnEnterState(newState);
        }

        #endregion IAuctionController

        #region AuctionState

        /// <summary>
        /// Stores the new state first so that handlers, and states they chain into, see it. States
        /// without a case here, such as Leave and Tutorial, are only stored and announced.
        /// </summary>
        private void OnEnterState(AuctionState state)
        {
            this.CurrentAuction.State = state;
            switch (state)
            {
                case AuctionState.Init:
                    this.OnEnterInitState();
                    break;
                case AuctionState.Intro:
                    this.OnEnterIntroState();
                    break;
                case AuctionState.NpcQuip:
                    this.OnEnterNpcQuipState();
                    break;
                case AuctionState.Bidding:
                    this.OnEnterBiddingState();
                    break;
                case AuctionState.Sold:
                    this.OnEnterSoldState();
                    break;
                case AuctionState.NotSold:
                    this.OnEnterNotSoldState();
                    break;
                case AuctionState.BidPlaced:
                    this.OnEnterBidPlacedState();
                    break;
                case AuctionState.ShowResult:
                    this.OnEnterShowResultState();
                    break;
                case AuctionState.CheckEvent:
                    this.OnEnterCheckEventState();
                    break;
                case AuctionState.CurtainOpen:
                    this.OnEnterCurtainOpenState();
                    break;
                case AuctionState.PreviewPrevCurtainOpen:
                case AuctionState.PreviewNextCurtainOpen:
                    this.OnEnterPreviewCurtainOpenState();
                    break;
                case AuctionState.CurtainClose:
                    this.OnEnterCurtainCloseState();
                    break;
                case AuctionState.PreviewPrevCurtainClose:
                case AuctionState.PreviewNextCurtainClose:
                    this.OnEnterPreviewCurtainCloseState();
                    break;
                case AuctionState.Skip:
                    this.OnEnterSkipState();
                    break;
                case AuctionState.PreviewArtifact:
                    this.OnEnterPreviewArtifactState();
                    break;
                case AuctionState.SwitchPreviousPreview:
                    this.OnEnterSwitchPreviewState(false);
                    break;
                case AuctionState.SwitchNextPreview:
                    this.OnEnterSwitchPreviewState(true);
                    break;
            }
            // Because nested ChangeState calls finish first, announcements arrive innermost first:
            // Init chaining to CheckEvent and CurtainOpen announces CurtainOpen, then CheckEvent,
            // then Init, while CurrentAuction.State ends as CurtainOpen.
            this.TriggerAuctionStateChanged = state;
        }

        /// <summary>
        /// Prepares the next lot or, when none remain, moves to the result. The starting highest
        /// bid equals the item's bid amount, which is also the increment: with 100, HighestBid
        /// starts at 100 and the first bid needs a balance of 200 and raises it to 200.
        /// </summary>
        private void OnEnterInitState()
        {
            if (this.CurrentAuction.HasItem)
            {
                this.IsPaused = false;
                this.DisplayedAuctionItem = this.CurrentAuction.CurrentItem;
                this.ParticipantList = this.CurrentAuction.ParticipantList;
                this._bidDialogIndex = AuctionDialogType.None;
                // A fresh player entity per lot; PlaceBid recognises the player by reference to
                // this object, and its balance is filled in by UpdatePlayerWallet during Intro.
                this.PlayerEntity = new UserAuctionNpc();
                this.CurrentAuction.BidAmount = this.CurrentAuction.CurrentItem.BidAmount;
                this.CurrentAuction.HighestBid = this.CurrentAuction.BidAmount;
                this.CurrentAuction.HighestBidder = null;
                this.CurrentAuction.IsPlayerHighestBid = false;
                this.CurrentAuction.MaxAIBuyPrice = this.CurrentAuction.CurrentItem.MarketValue;
                this.ChangeState(AuctionState.CheckEvent);
            }
            else
            {
                this.ChangeState(AuctionState.ShowResult);
            }
        }

        /// <summary>
        /// Resets every participant's bidding counters for the new lot, reads whether each wants it
        /// from WantItemArray at the current item index, refreshes the player's balance, queues the
        /// intro lines and records the artifact as discovered.
        /// </summary>
        private void OnEnterIntroState()
        {
            this.CurrentAuction.TotalBids = 0;
            foreach (UserAuctionNpc eachParticipant in this.CurrentAuction.ParticipantList)
            {
                eachParticipant.IsGiveUp = false;
                eachParticipant.BidCount = 0;
                eachParticipant.CunningCount = 0;
                // WantItemArray needs an entry for every item index the auction reaches.
                eachParticipant.IsWant = eachParticipant.WantItemArray[this.CurrentAuction.CurrentItemIndex];
            }
            this.UpdatePlayerWallet();

            List<string> introDialogueList = new List<string>();
            if (!IsTutorial)
            {
                introDialogueList.Add(this.TranslationService.GetTranslatedText("ArtifactIntro_" + this.CurrentAuction.CurrentItem.AuctionItemValue).Replace("[NEW_LINE]", Environment.NewLine));
                introDialogueList.Add(this.TranslationService.GetTranslatedText("AuctionMarketPriceMessage").Replace("[Amount]", Converters.ShortenNumberText(this.CurrentAuction.CurrentItem.MarketValue)).Replace("[NEW_LINE]", Environment.NewLine));
            }
            introDialogueList.Add(this.TranslationService.GetTranslatedText("AuctionFindFakeMessage").Replace("[NEW_LINE]", Environment.NewLine));

            // The float cast keeps the ratio fractional: with IntroTime 9, three lines give 9
            // seconds and the tutorial's single line gives 3, where integer division would give 0.
            this.CurrentAuction.RemainTime = this.AuctionConfig.IntroTime * ((float)introDialogueList.Count / IntroMaxDialogueCount);

            this.PopAuctioneerText(AuctionDialogType.Intro1, introDialogueList);
            this.AuctionHouseController.DiscoverArtifact(this.CurrentAuction.AuctionId, (int)this.CurrentAuction.CurrentItem.AuctionItemValue);
            this._bidDialogIndex = AuctionDialogType.None;
            this.TriggerRaiseHammer = false;
        }

        /// <summary>
        /// Opens the quip phase for NpcQuipTime and picks which NPCs quip and how that shifts their
        /// bidding.
        /// </summary>
        private void OnEnterNpcQuipState()
        {
            this.CurrentAuction.RemainTime = this.AuctionConfig.NpcQuipTime;
            this.PopAuctioneerText(AuctionDialogType.QuipBegin, this.TranslationService.GetTranslatedText("AuctioneerQuipBeginMessage").Replace("[NEW_LINE]", Environment.NewLine), true, false);
            this.GenerateParticipantQuipAction();
        }

        /// <summary>
        /// Entered both when bidding opens and after every accepted bid via BidPlaced, so each bid
        /// restarts the full BidTime and recomputes every NPC's next move against the new price.
        /// </summary>
        private void OnEnterBiddingState()
        {
            this.CurrentAuction.RemainTime = this.AuctionConfig.BidTime;
            this.TriggerRaiseHammer = false;
            this.SetupBidReactionTimes(this.CurrentAuction.ParticipantList);
        }

        /// <summary>
        /// A player win adds the price to the committed spend and the item to the inventory,
        /// charged later in FinishAuction; an NPC win deducts the price from that NPC's balance at
        /// once. The slot is updated before the index moves on.
        /// </summary>
        private void OnEnterSoldState()
        {
            if (this.CurrentAuction.IsPlayerHighestBid)
            {
                this.CurrentAuction.PlayerSpendCoin += this.CurrentAuction.HighestBid;
                this.CurrentAuction.PlayerInventory.Add(this.CurrentAuction.CurrentItem);
                this.CurrentAuction.CurrentItem.PurchasePrice = this.CurrentAuction.HighestBid;

                this.SetBidResult(this.CurrentAuction.CurrentItemIndex, BidResult.StateEnum.Tick, true);
            }
            else
            {
                this.CurrentAuction.HighestBidder.RemainingBalance -= this.CurrentAuction.HighestBid;
                this.SetBidResult(this.CurrentAuction.CurrentItemIndex, BidResult.StateEnum.Cross, true);
            }
            this.CurrentAuction.CurrentItemIndex++;

            this.CurrentAuction.RemainTime = this.AuctionConfig.SoldTime;

            this.PopAuctioneerText(AuctionDialogType.Sold, this.TranslationService.GetTranslatedText("AuctionSoldMessage").Replace("[Name]", string.Format("{0}", this.GetHighestBidderName())).Replace("[NEW_LINE]", Environment.NewLine), false, this.CurrentAuction.IsPlayerHighestBid, true, false, 0f, 32);
            this.TriggerAuctioneerAnimation = "AuctioneerSoldArtifact";
        }

        /// <summary>
        /// Marks the slot as crossed, moves to the next lot and shows the unsold message for
        /// NotSoldTime.
        /// </summary>
        private void OnEnterNotSoldState()
        {
            this.SetBidResult(this.CurrentAuction.CurrentItemIndex, BidResult.StateEnum.Cross, true);
            this.CurrentAuction.CurrentItemIndex++;
            this.CurrentAuction.RemainTime = this.AuctionConfig.NotSoldTime;
            this.PopAuctioneerText(AuctionDialogType.NotSold, this.TranslationService.GetTranslatedText("AuctionNotSoldMessage").Replace("[NEW_LINE]", Environment.NewLine), true, this.CurrentAuction.IsPlayerHighestBid);
        }

        /// <summary>
        /// Skipping costs nothing; with no lot left it goes directly to ShowResult, so Skip never
        /// times out without a next item.
        /// </summary>
        private void OnEnterSkipState()
        {
            this.SetBidResult(this.CurrentAuction.CurrentItemIndex, BidResult.StateEnum.Cross, true);
            this.CurrentAuction.CurrentItemIndex++;
            if (this.CurrentAuction.HasItem == true)
            {
                this.CurrentAuction.RemainTime = this.AuctionConfig.SkipTime;
                this.PopAuctioneerText(AuctionDialogType.Skip, this.TranslationService.GetTranslatedText("AuctionSkipMessage").Replace("[NEW_LINE]", Environment.NewLine), false, false);
            }
            else
            {
                this.ChangeState(AuctionState.ShowResult);
            }
        }

        /// <summary>
        /// Announces the bidder and the new amount, sets the commentary progress to NewBid so
        /// CheckAuctioneerDialog compares against it next, and returns to Bidding at once.
        /// </summary>
        private void OnEnterBidPlacedState()
        {
            this.PopAuctioneerText(AuctionDialogType.NewBid, string.Format("{0}\n{1}", this.GetHighestBidderName(), Converters.ShortenNumberText(this.CurrentAuction.HighestBid)), true, this.CurrentAuction.IsPlayerHighestBid, false, false, 0f, 32);
            this._bidDialogIndex = AuctionDialogType.NewBid;
            this.ChangeState(AuctionState.Bidding);
        }

        private void OnEnterShowResultState()
        {
            this.PopAuctioneerText(AuctionDialogType.ShowResult, this.TranslationService.GetTranslatedText("AuctionResultMessage"), false, this.CurrentAuction.IsPlayerHighestBid);
            this.CurrentAuction.RemainTime = this.AuctionConfig.ShowResultTime;
        }

        /// <summary>
        /// The first non-null event whose slot equals the current item index opens the event view
        /// and halts the chain here; play resumes through OnEventChoiceClicked and OnEventFinished.
        /// Without a match the curtain opens.
        /// </summary>
        private void OnEnterCheckEventState()
        {
            if (this.CurrentAuction.EventList != null)
            {
                for (var i = 0; i < this.CurrentAuction.EventList.Count; i++)
                {
                    UserAuctionEvent eventToCheck = this.CurrentAuction.EventList[i];
                    if (eventToCheck != null)
                    {
                        if (this.CurrentAuction.EventList[i].EventSlotIndex == this.CurrentAuction.CurrentItemIndex)
                        {
                            this.ViewManager.GoToAuctionEventView(eventToCheck);
                            return;
                        }
                    }
                    else
                    {
                        Debug.LogError("Null auction event");
                    }
                }
            }
            else
            {
                Debug.LogError("Current auction event list is null");
            }
            this.ChangeState(AuctionState.CurtainOpen);
        }

        private void OnEnterCurtainOpenState()
        {
            this.CurrentAuction.RemainTime = this.CurtainAnimationLength;
        }

        private void OnEnterCurtainCloseState()
        {
            this.CurrentAuction.RemainTime = this.CurtainAnimationLength + 0.1f;
        }

        private void OnEnterPreviewCurtainOpenState()
        {
            this.CurrentAuction.RemainTime = this.PreviewAnimationHalfLength;
        }

        private void OnEnterPreviewCurtainCloseState()
        {
            this.CurrentAuction.RemainTime = this.PreviewAnimationHalfLength;
        }

        /// <summary>
        /// Zero remaining time makes ProgressTime check the preview timeout on every tick instead
        /// of counting down.
        /// </summary>
        public void OnEnterPreviewArtifactState()
        {
            this.CurrentAuction.RemainTime = 0;
        }

        /// <summary>
        /// CurrentPreviewIndex was already moved by the click handler; this publishes that preview
        /// and then opens the curtain in the matching direction.
        /// </summary>
        public void OnEnterSwitchPreviewState(bool isNext)
        {
            this.UpdatePreviewArtifact();
            if (isNext)
            {
                this.ChangeState(AuctionState.PreviewNextCurtainOpen);
            }
            else
            {

                this.ChangeState(AuctionState.PreviewPrevCurtainOpen);
            }
        }

        #endregion AuctionState



        /// <summary>
        /// Should be called only when there IS an active auction
        /// </summary>
        public void UpdatePlayerWallet()
        {
            // Balance is the user's coins minus what this auction has already committed: 1000
            // coins with 300 committed gives 700. PlayerEntity must exist, which Init guarantees.
            if (this.CurrentAuction != null && this.UserDataService != null)
            {
                this.PlayerEntity.RemainingBalance = this.UserDataService.UserCoin - this.CurrentAuction.PlayerSpendCoin;
            }
        }

        /// <summary>
        /// Places a timer-based bid attempt
        /// </summary>
        /// <param name="bidAttempt"></param>
        private void PlaceBid(BidAttempt bidAttempt)
        {
            // Timer-fired bids reuse the same checks as direct bids.
            this.PlaceBid(bidAttempt.Bidder, bidAttempt.Amount, bidAttempt.Type);
        }

        /// <summary>
        /// Accepts a bid unless the bidder already leads, and only if their balance covers
        /// HighestBid plus one increment. On success it raises HighestBid by bidAmount, records the
        /// leader and counts, then re-enters bidding through BidPlaced.
        /// </summary>
        public void PlaceBid(UserAuctionNpc participant, long bidAmount, BidType bidType)
        {
            if (this.CurrentAuction.HighestBidder == participant)
            {
                // Prevents you from repeatedly increase your own bid by spamming
                return;
            }
            if (participant.RemainingBalance >= this.CurrentAuction.HighestBid + this.CurrentAuction.BidAmount)
            {
                this.CurrentAuction.HighestBid += bidAmount;
                this.CurrentAuction.HighestBidder = participant;
                this.CurrentAuction.TotalBids++;
                // Reference comparison with the current PlayerEntity decides whether the player
                // now leads.
                this.CurrentAuction.IsPlayerHighestBid = participant == this.PlayerEntity;
                // Cunning bids are counted apart from ordinary bids, since MaxCunningAttempts
                // limits only the cunning ones.
                if (bidType == BidType.Cunning || bidType == BidType.DoubleCunning)
                {
                    participant.CunningCount++;
                }
                else
                {
                    participant.BidCount++;
                }
                this.LastBidder = participant;
                // Pending attempts were priced against the old highest bid, so they are discarded;
                // entering Bidding via BidPlaced schedules new ones.
                this.BidAttemptPool.Clear();
                this.ChangeState(AuctionState.BidPlaced);
            }
            else
            {
                // A rejected bid only logs; no state changes.
                Debug.LogError("Attempt place bid but remain balance not enough: " + participant.RemainingBalance + ", isPlayer: " + (participant == this.PlayerEntity));
            }
        }

        /// <summary>
        /// Common function for Intro and Bidding stage
        /// </summary>
        private void SetupBidReactionTimes(List<UserAuctionNpc> participantList)
        {
            // Recomputes every participant's decisiveness and queues a timed bid for each NPC that
            // should bid. Wanting NPCs either bid or give up for the rest of the lot; non-wanting
            // NPCs may bid cunningly, up to MaxCunningAttempts times, and just sit out a round
            // when they cannot.
            this.BidAttemptPool.Clear();
            for (int i = 0; i < participantList.Count; i++)
            {
                var eachParticipant = participantList[i];
                eachParticipant.Decisiveness = this.CalculateDecisiveness(this.CurrentAuction.HighestBid,
                                                    this.CurrentAuction.TotalBids,
                                                    this.CurrentAuction.MaxAIBuyPrice,
                                                    this.CurrentAuction.BidAmount,
                                                    participantList[i].AuctionNpc.AiDecisiveness,
                                                    this.CurrentAuction.CurrentItem.IsTrendMatch,
                                                    this.AuctionConfig.TrendingFactor,
                                                    this.AuctionConfig.CurrentBidFactor,
                                                    this.AuctionConfig.BidAmountFactor);
                eachParticipant.Decisiveness = Mathf.Clamp(eachParticipant.Decisiveness + eachParticipant.BonusDecisiveness, MinDecisiveness, MaxDecisiveness);
                // Decisiveness is still stored for the current leader, but no bid is queued
                // against their own lead.
                if (eachParticipant == this.CurrentAuction.HighestBidder)
                {
                    // Don't try to bid again if the highest existing bidder is you
                    continue;
                }
                if (eachParticipant.IsWant)
                {
                    if (eachParticipant.IsGiveUp)
                    { continue; }
                    // Give-up checks in order: next price above the cap, decisiveness at or below
                    // the give-up range, unaffordable next price, or the item's NPC bid limit
                    // reached. The cap is truncated in decimal: with MaxAIBuyPrice 1000 and
                    // MaxBuyPercent 0.8 it is 800, so 700 plus 100 still bids and 750 plus 100
                    // gives up.
                    if (this.CurrentAuction.HighestBid + this.CurrentAuction.BidAmount > (long)((decimal)this.CurrentAuction.MaxAIBuyPrice * (decimal)eachParticipant.MaxBuyPercent))
                    {
                        eachParticipant.IsGiveUp = true;
                    }
                    else if (eachParticipant.Decisiveness <= this.AuctionConfig.DecisiveGiveupRange)
                    {
                        eachParticipant.IsGiveUp = true;
                    }
                    else if (eachParticipant.RemainingBalance < this.CurrentAuction.HighestBid + this.CurrentAuction.BidAmount)
                    {
                        eachParticipant.IsGiveUp = true;
                    }
                    else if (this.CurrentAuction.TotalBids >= this.CurrentAuction.CurrentItem.MaxNpcBidCount)
                    {
                        eachParticipant.IsGiveUp = true;
                    }
                    else
                    {
                        // Higher decisiveness yields an earlier bid; GetPlaceBidTime's give-up
                        // band is never hit from here, since those values give up above.
                        float placeBidTime = GetPlaceBidTime(this.CurrentAuction.State, eachParticipant.Decisiveness);
                        bool doubleBid = false;
                        // A double increment needs two increments under the cap, enough balance
                        // for them and a roll at or under the NPC's DoubleBidChance.
                        if (this.CurrentAuction.HighestBid + this.CurrentAuction.BidAmount * 2 < this.CurrentAuction.MaxAIBuyPrice * eachParticipant.MaxBuyPercent)
                        {
                            doubleBid = eachParticipant.RemainingBalance >= this.CurrentAuction.HighestBid + this.CurrentAuction.BidAmount * 2 && UnityEngine.Random.Range(0f, 1f) <= eachParticipant.AuctionNpc.DoubleBidChance;
                        }
                        this.TryPlaceBid(eachParticipant, (doubleBid ? 2 : 1) * this.CurrentAuction.BidAmount, doubleBid ? BidType.DoubleWant : BidType.Want, placeBidTime, eachParticipant.Decisiveness);
                    }
                }
                else if (eachParticipant.CunningCount < this.AuctionConfig.MaxCunningAttempts)
                {
                    // Non-wanting NPCs skip this round without giving up, so a later round at a
                    // different price can still let them bid.
                    if (this.CurrentAuction.HighestBid + this.CurrentAuction.BidAmount >= this.CurrentAuction.MaxAIBuyPrice * eachParticipant.MaxBuyPercent)
                    {
                        continue;
                    }
                    else if (eachParticipant.RemainingBalance < this.CurrentAuction.HighestBid + this.CurrentAuction.BidAmount)
                    {
                        continue;
                    }

                    // A quip judged real sets CunningBidChance to 1, making this roll always
                    // succeed for that NPC.
                    bool doCunningBid = UnityEngine.Random.Range(0f, 1f) <= eachParticipant.CunningBidChance;
                    if (doCunningBid)
                    {
                        bool doubleBid = false;
                        if (this.CurrentAuction.HighestBid + this.CurrentAuction.BidAmount * 2 < this.CurrentAuction.MaxAIBuyPrice * eachParticipant.MaxBuyPercent)
                        {
                            doubleBid = eachParticipant.RemainingBalance >= this.CurrentAuction.HighestBid + this.CurrentAuction.BidAmount * 2 && UnityEngine.Random.Range(0f, 1f) <= eachParticipant.AuctionNpc.DoubleBidChance;
                        }
                        // Cunning bids fire after a random 2 to 4 seconds regardless of
                        // decisiveness, and record -1 as their decisiveness.
                        float placeBidTime = UnityEngine.Random.Range(2f, 4f);
                        this.TryPlaceBid(eachParticipant, (doubleBid ? 2 : 1) * this.CurrentAuction.BidAmount, doubleBid ? BidType.DoubleCunning : BidType.Cunning, placeBidTime, -1);
                    }
                }
            }
        }

        /// <summary>
        /// Add the bid to pool with a timer
        /// </summary>
        private void TryPlaceBid(UserAuctionNpc participant, long bidAmount, BidType type, float placeBidTime, int decisiveness)
        {
            // Only queues the attempt; ProgressTime counts down its RemainTime and places it when
            // it reaches zero.
            this.BidAttemptPool.Add(new BidAttempt(){Bidder = participant, RemainTime = placeBidTime, Type = type, Amount = bidAmount, Decisiveness = decisiveness});
        }

        /// <summary>
        /// Higher decisiveness equals higher chance to bid
        /// </summary>
        /// <returns></returns>
        public int CalculateDecisiveness(long currentBid, int totalBids, long maxAiBuyPrice, long bidAmount, int baseDecisiveness, bool isTrendMatch, float trendFactor, float currentBidFactor, float bidAmountFactor)
        {
            // Sums base, trend, price and bid-count terms and truncates toward zero. With base 50,
            // trend factor 10 on a match, bid 200 of max 1000 with factor 20 (adds 16), and 2 bids
            // at increment 100 with factor 30 (adds 6), the result is 82.
            float decisiveness = baseDecisiveness;
            decisiveness += this.GetTrendValue(isTrendMatch, trendFactor);
            decisiveness += this.GetCurrentBidValue(currentBid, maxAiBuyPrice, currentBidFactor);
            decisiveness += this.GetBidAmountValue(totalBids, maxAiBuyPrice, bidAmount, bidAmountFactor);
            return (int)decisiveness;
        }

        public float GetBidAmountValue(int totalBids, long maxAiBuyPrice, long bidAmount, float bidAmountFactor)
        {
            // maxAiBuyPrice / bidAmount is long division, truncated before the float division:
            // 1050 over 100 gives 10, so 2 bids yield 0.2 times the factor. bidAmount must not be
            // zero, or the long division throws.
            return ((float)totalBids / (maxAiBuyPrice / bidAmount)) * bidAmountFactor;
        }

        public float GetTrendValue(bool isTrendMatch, float trendFactor)
        {
            return isTrendMatch ? trendFactor : 0f;
        }

        public float GetCurrentBidValue(long currentBid, long maxAiBuyPrice, float currentBidFactor)
        {
            // Falls as the bid nears the maximum and turns negative above it: bid 200 of 1000
            // gives 0.8 times the factor, bid 1200 gives -0.2 times.
            return (1f - ((float)currentBid / (float)maxAiBuyPrice)) * currentBidFactor;
        }
        
        /// <summary>
        /// Picks a delay within the phase's time, cutting more for higher decisiveness. With
        /// BidTime 10 and bar percentages 0.3 and 0.6: red band cuts 5 to 30 percent (7 to 9.5 s),
        /// yellow 30 to 60 (4 to 7 s), above yellow 60 to 95 (0.5 to 4 s).
        /// </summary>
        private float GetPlaceBidTime(AuctionState state, int decisiveness)
        {
            float bidTime = state == AuctionState.Intro ? this.AuctionConfig.IntroTime : this.AuctionConfig.BidTime;
            if (decisiveness < this.AuctionConfig.DecisiveGiveupRange)
            {
                // A zero delay would fire on the next tick; SetupBidReactionTimes gives up such
                // NPCs before calling this.
                Debug.LogError("Error: should give up not place bid");
                return 0;
            }
            else if (decisiveness < this.AuctionConfig.DecisiveRedRange)
            {
                float reduceByPercentage = UnityEngine.Random.Range(0.05f, this.AuctionConfig.UIRedBarPercentage);
                return bidTime = bidTime * (1f - reduceByPercentage);
            }
            else if (decisiveness < this.AuctionConfig.DecisiveYellowRange)
            {
                float reduceByPercentage = UnityEngine.Random.Range(this.AuctionConfig.UIRedBarPercentage, this.AuctionConfig.UIYellowBarPercentage);
                return bidTime = bidTime * (1f - reduceByPercentage);
            }
            else
            {
                float reduceByPercentage = UnityEngine.Random.Range(this.AuctionConfig.UIYellowBarPercentage, 0.95f);
                return bidTime = bidTime * (1f - reduceByPercentage);
            }
        }

        #region 5 Preview Artifact Icons

        /// <summary>
        /// Builds the previews for the current lot: one real entry plus fakes up to the auction's
        /// Choices count, each fake drawing a distinct pattern while patterns last, then shuffles
        /// them. An override list is used as given. It then restarts the preview timer and
        /// publishes the first preview.
        /// </summary>
        void InitPreviewArtifact(List<PreviewArtifact> overridePatternList = null)
        {
            CurrentPreviewIndex = 0;

            Auction aucData = AuctionService.GetAuction(CurrentAuction.AuctionId);
            // Choices becomes PreviewCount, which bounds both the fakes generated and the valid
            // preview indexes.
            CurrentAuction.PreviewCount = aucData.Choices;

            if (overridePatternList != null)
            {
                PreviewArtifactList.Clear();
                PreviewArtifactList.AddRange(overridePatternList);
            }
            else
            {
                int artifactId = (int)CurrentAuction.CurrentItem.AuctionItemValue;
                Artifact artifact = this.ArtifactController.GetArtifact(artifactId);

                PreviewArtifactList.Clear();
                PreviewArtifactList.Add(new PreviewArtifact() { IsFake = false });

                List<int> availablePatternIndex = new List<int>();
                // Repeats the pattern numbers until there are enough for every fake:
                // FakePatternCount 2 with PreviewCount 5 gives 1, 2, 1, 2, so each pattern appears
                // twice. With no patterns one pass adds nothing and the loop ends, leaving the
                // fakes on pattern 0.
                do
                {
                    for (int i = 1; i <= artifact.FakePatternCount; ++i)
                    {
                        availablePatternIndex.Add(i);
                    }
                } while (artifact.FakePatternCount > 0 && availablePatternIndex.Count < (CurrentAuction.PreviewCount - 1));

                for (int i = 0; i < CurrentAuction.PreviewCount; i++)
                {
                    // The real entry already counts, so at most PreviewCount - 1 fakes are added;
                    // with PreviewCount 0 or 1 the list holds only the real item.
                    if (PreviewArtifactList.Count < CurrentAuction.PreviewCount)
                    {
                        PreviewArtifact crtPreviewArtifact;
                        crtPreviewArtifact = new PreviewArtifact();
                        crtPreviewArtifact.IsFake = true;
                        if (availablePatternIndex.Count == 0)
                        {
                            crtPreviewArtifact.FakePattern = 0;
                        }
                        else
                        {
                            // Drawn without replacement, so no pattern number repeats more often
                            // than the pool above supplies it.
                            int indexInList = UnityEngine.Random.Range(0, availablePatternIndex.Count);
                            crtPreviewArtifact.FakePattern = availablePatternIndex[indexInList];
                            availablePatternIndex.RemoveAt(indexInList);
                        }
                        PreviewArtifactList.Add(crtPreviewArtifact);
                    }
                }

                // OrderBy draws each element's random key once, so this is a random permutation;
                // the setter replaces the list with the shuffled copy.
                PreviewArtifactList = PreviewArtifactList.OrderBy(x => UnityEngine.Random.value).ToList();
            }

            PreviewTime = aucData.PreviewTime;
            _PreviewRemainTime = PreviewTime;
            UpdatePreviewArtifact();
        }

        /// <summary>
        /// Publishes the preview at CurrentPreviewIndex and copies its IsFake onto the current
        /// item, so the preview shown when bidding starts decides whether the lot bought is fake.
        /// An index outside PreviewCount only logs.
        /// </summary>
        private void UpdatePreviewArtifact()
        {
            if (CurrentPreviewIndex >= 0 && CurrentPreviewIndex < CurrentAuction.PreviewCount)
            {
                TriggerUpdatePreview = PreviewArtifactList[CurrentPreviewIndex];
                CurrentAuction.CurrentItem.IsFake = TriggerUpdatePreview.IsFake;

                // When the player cannot go back, every switch gives the new preview a full
                // PreviewTime.
                if(!this.AuctionConfig.CanPreviewPrevious)
                {
                    _PreviewRemainTime = PreviewTime;
                }
            }
            else
            {
                Debug.LogError("Update preview artifact fail");
            }
        }

        #endregion

        #region AuctioneerDialog

        /// <summary>
        /// Acts only in Bidding when the player does not already lead. An affordable bid is a
        /// single-increment Want bid; otherwise the auction pauses and asks for the shortfall
        /// against the user's coins, for example HighestBid 500, increment 100 and 450 coins ask
        /// for 150.
        /// </summary>
        public void OnBidClicked()
        {
            if (this.CurrentAuction != null && this.CurrentAuction.State == AuctionState.Bidding && this.CurrentAuction.IsPlayerHighestBid == false)
            {
                if (this.PlayerEntity.RemainingBalance >= (this.CurrentAuction.HighestBid + this.CurrentAuction.BidAmount))
                {
                    this.PlaceBid(this.PlayerEntity, this.CurrentAuction.BidAmount, BidType.Want);
                }
                else
                {
                    this.IsPaused = true;

                    // The 000 format pads the item value to three digits, so 7 becomes 007 in the
                    // context string.
                    string purchaseContext = string.Format("notenoughcoin_auction_{0:000}", this.CurrentAuction.CurrentItem.AuctionItemValue);
                    this.ViewManager.ShowNotEnoughCurrencyPopup("Coin", (this.CurrentAuction.HighestBid + this.CurrentAuction.BidAmount) - this.UserDataService.UserCoin, purchaseContext, this.OnPurchaseCoinCallback);
                }
            }
        }

        /// <summary>
        /// No state check is made here, so a skip can be entered from any state.
        /// </summary>
        public void OnSkipClicked()
        {
            this.ChangeState(AuctionState.Skip);
        }

        /// <summary>
        /// Resumes whichever button closed the popup and refreshes the balance with any coins
        /// bought meanwhile.
        /// </summary>
        public void OnPurchaseCoinCallback(CallBackIndex index)
        {
            this.IsPaused = false;
            this.UpdatePlayerWallet();
        }

        /// <summary>
        /// Applies the effects for the player's choice on the first event in EventList: the outcome
        /// key is Decline, AcceptSuccess or AcceptFail, its effects run in order and record amounts
        /// on the event, and the result view then shows it.
        /// </summary>
        public void OnEventChoiceClicked(bool isAccept)
        {
            UserAuctionEvent eventToCheck = this.CurrentAuction.EventList.FirstOrDefault();
            if (eventToCheck != null)
            {
                eventToCheck.IsPlayerAccept = isAccept;
                eventToCheck.PlayerOutcome = isAccept ? (eventToCheck.IsSuccess ? "AcceptSuccess" : "AcceptFail") : "Decline";
                if (eventToCheck.OutcomeDict.ContainsKey(eventToCheck.PlayerOutcome))
                {
                    foreach (var effect in eventToCheck.OutcomeDict[eventToCheck.PlayerOutcome])
                    {
                        switch (effect.EffectType)
                        {
                            case "EndAuction":
                                eventToCheck.IsLeaveAuction = true;
                                break;
                            case "GainCurrency":
                                {
                                    eventToCheck.CurrencyType = effect.CurrencyType;
                                    switch (effect.CurrencyType)
                                    {
                                        case "Coin":
                                            int currentMuseumLevel = AuctionService.CurrentMuseumLevel;
                                            // Coin amounts scale by 10 to the museum level: 5 at
                                            // level 3 gives 5000, truncated to long after the
                                            // float power.
                                            long amt = (long)(effect.X * (Mathf.Pow(10, currentMuseumLevel)));
                                            eventToCheck.Amount = amt;
                                            UserDataService.GainCurrency(Currency.Coin, amt);
                                            break;
                                        default:
                                            int amount = effect.X;
                                            eventToCheck.Amount = amount;
                                            // Non-coin rewards use the effect's value unscaled,
                                            // with the currency parsed from its name.
                                            Currency currency = Common.GetCurrencyByString(effect.CurrencyType);
                                            UserDataService.GainCurrency(currency, amount);
                                            break;
                                    }
                                    break;
                                }
                            case "LoseCurrency":
                                {
                                    eventToCheck.CurrencyType = effect.CurrencyType;
                                    // Only Coin and Gem losses are charged; any other currency
                                    // records its type but changes no balance.
                                    switch (effect.CurrencyType)
                                    {
                                        case "Coin":
                                            long lostCoin = (long)(effect.X * (Mathf.Pow(10, AuctionService.CurrentMuseumLevel)));
                                            eventToCheck.Amount = lostCoin;
                                            UserDataService.Spend("Coin", lostCoin, true);
                                            break;
                                        case "Gem":
                                            int amount = effect.X;
                                            eventToCheck.Amount = amount;
                                            UserDataService.Spend(effect.CurrencyType, amount, true);
                                            break;
                                    }
                                    break;
                                }
                            case "NpcLeave":
                                // Announces the participant list as null, empties the auction's
                                // list, then clears pending bids through SetupBidReactionTimes,
                                // which with no participants queues nothing.
                                this.ParticipantList = null;

                                this.CurrentAuction.ParticipantList.Clear();
                                this.SetupBidReactionTimes(this.CurrentAuction.ParticipantList);
                                break;
                            case "IdentifyNextItem":
                                // Previews for this lot were built before Init, so IsFake here
                                // reflects the preview published first, at index 0.
                                eventToCheck.NextItemIsFake = this.CurrentAuction.CurrentItem.IsFake;
                                break;
                        }
                    }

                    // Recomputed from the whole effect list so it matches whether any EndAuction
                    // effect exists for this outcome.
                    eventToCheck.IsLeaveAuction = eventToCheck.OutcomeDict[eventToCheck.PlayerOutcome].Any(x => x.EffectType == "EndAuction");
                }
                if (eventToCheck != null)
                {
                    ViewManager.GoToAuctionEventResultView(eventToCheck);
                }
            }
        }

        /// <summary>
        /// Ends the auction or resumes at the opening curtain; resuming refreshes the balance
        /// first, since event effects may have changed the user's coins, and skips the event check
        /// for this slot.
        /// </summary>
        public void OnEventFinished(bool isLeaveAuction)
        {
            if (isLeaveAuction)
            {
                this.FinishAuction();
            }
            else
            {
                this.UpdatePlayerWallet();
                this.ViewManager.GoToAuctionHUDView(null);
                this.ChangeState(AuctionState.CurtainOpen);
            }
        }

        public void HideAuctionMap()
        {
            this.IsShowAuctionMap = false;
        }

        public void ShowAuctionMap()
        {
            this.IsShowAuctionMap = true;
        }

        public void SetPause(bool isPaused)
        {
            this.IsPaused = isPaused;
        }

        /// <summary>
        /// No state check: any call moves the auction to the quip phase.
        /// </summary>
        public void OnAuctionStartClicked()
        {
            this.ChangeState(AuctionState.NpcQuip);
        }

        /// <summary>
        /// Accepts only in PreviewArtifact with a later preview available, moving the index first;
        /// with PreviewCount 3 the index goes 0, 1, 2 and further clicks return false. The shown
        /// preview changes only after the closing curtain.
        /// </summary>
        public bool OnNextPreviewClicked()
        {
            if (CurrentAuction.State == AuctionState.PreviewArtifact && CurrentPreviewIndex < CurrentAuction.PreviewCount - 1)
            {
                CurrentPreviewIndex++;
                this.ChangeState(AuctionState.PreviewNextCurtainClose);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mirror of the next-preview handler; index 0 cannot go back.
        /// </summary>
        public bool OnPreviousPreviewClicked()
        {
            if (CurrentAuction.State == AuctionState.PreviewArtifact && CurrentPreviewIndex > 0)
            {
                CurrentPreviewIndex--;
                this.ChangeState(AuctionState.PreviewPrevCurtainClose);
                return true;
            }
            return false;
        }

        public IUserMapAuction GetCurrentAuction()
        {
            return CurrentAuction;
        }

        /// <summary>
        /// Returns the name with a trailing space; an NPC name comes from a translation key built
        /// from its AppearanceId, so HighestBidder must be set when the player does not lead.
        /// </summary>
        private string GetHighestBidderName()
        {
            if (this.CurrentAuction.IsPlayerHighestBid)
            {
                return string.Format("{0} ", this.UserDataService.UserName);
            }
            else
            {
                return string.Format("{0} ", this.TranslationService.GetTranslatedText(string.Format("AuctionNpcName_{0}", this.CurrentAuction.HighestBidder.AppearanceId)));
            }
        }

        /// <summary>
        /// During bidding, shows one commentary step per threshold of BidTime remaining: 80, 50 and
        /// 25 percent, so with BidTime 10 at 8, 5 and 2.5 seconds. The else-if lets only one step
        /// fire per tick, and a new bid restarts the clock at the full BidTime.
        /// </summary>
        private void CheckAuctioneerDialog()
        {
            if (this.CurrentAuction.State != AuctionState.Bidding)
            { return; }
            if (this._bidDialogIndex < AuctionDialogType.Bid1 && this.CurrentAuction.RemainTime <= this.AuctionConfig.BidTime * 0.8f)
            {
                if (this.CurrentAuction.HighestBidder != null)
                {
                    this.PopAuctioneerText(AuctionDialogType.Bid1, string.Format("{0}\n{1}", this.GetHighestBidderName(), this.TranslationService.GetTranslatedText("AuctionBid1Message")), true, this.CurrentAuction.IsPlayerHighestBid);
                }
                else
                {
                    this.PopAuctioneerText(AuctionDialogType.NoBid1, this.TranslationService.GetTranslatedText("AuctionNoBid1Message"));
                }
                this._bidDialogIndex = AuctionDialogType.Bid1;
            }
            else if (this._bidDialogIndex < AuctionDialogType.Bid2 && this.CurrentAuction.RemainTime <= this.AuctionConfig.BidTime * 0.5f)
            {
                if (this.CurrentAuction.HighestBidder != null)
                {
                    this.PopAuctioneerText(AuctionDialogType.Bid2, string.Format("{0}\n{1}", this.GetHighestBidderName(), this.TranslationService.GetTranslatedText("AuctionBid2Message")), true, this.CurrentAuction.IsPlayerHighestBid);
                }
                else
                {
                    this.PopAuctioneerText(AuctionDialogType.NoBid2, this.TranslationService.GetTranslatedText("AuctionNoBid2Message"));
                }
                this._bidDialogIndex = AuctionDialogType.Bid2;
            }
            else if (this._bidDialogIndex < AuctionDialogType.Bid3 && this.CurrentAuction.RemainTime <= this.AuctionConfig.BidTime * 0.25f)
            {
                if (this.CurrentAuction.HighestBidder != null)
                {
                    // The last step also shows a timer running for the final quarter of BidTime
                    // and raises the hammer.
                    this.PopAuctioneerText(AuctionDialogType.Bid3, string.Format("{0}\n{1}", this.GetHighestBidderName(), this.TranslationService.GetTranslatedText("AuctionBid3Message")), true, this.CurrentAuction.IsPlayerHighestBid, false, true, (this.AuctionConfig.BidTime * 0.25f));
                }
                else
                {
                    this.PopAuctioneerText(AuctionDialogType.NoBid3, this.TranslationService.GetTranslatedText("AuctionNoBid3Message"));
                }
                this._bidDialogIndex = AuctionDialogType.Bid3;
                this.TriggerRaiseHammer = true;

            }
        }

        /// <summary>
        /// Wraps a single line so both overloads build the same dialogue object.
        /// </summary>
        private void PopAuctioneerText(AuctionDialogType dialogType, string message, bool isCountdown = false, bool isPlayerHighestBid = false, bool isSold = false, bool showTimer = false, float cooldownTime = 0, int fontSize = 30)
        {
            this.PopAuctioneerText(dialogType, new List<string>(){ message }, isCountdown, isPlayerHighestBid, isSold, showTimer, cooldownTime, fontSize);
        }

        /// <summary>
        /// A new dialogue object is assigned every time, so the setter announces each message even
        /// when the text repeats.
        /// </summary>
        private void PopAuctioneerText(AuctionDialogType dialogType, List<string> message, bool isCountdown = false, bool isPlayerHighestBid = false, bool isSold = false, bool showTimer = false, float cooldownTime = 0, int fontSize = 30)
        {
            this.AuctioneerText = new AuctioneerDialogue()
            {
                AuctionDialogType = dialogType,
                Message = message,
                IsCountdown = isCountdown,
                IsPlayerHighestBid = isPlayerHighestBid,
                IsSold = isSold,
                ShowTimer = showTimer,
                CooldownTime = cooldownTime,
                FontSize = fontSize
            };
        }

        #endregion AuctioneerDialog

        /// <summary>
        /// Clears every NPC's quip flags and bonus, then picks one or two distinct NPCs at random
        /// to quip, each with an even chance of the quip being real. The choice reshapes bidding:
        /// wanting NPCs get a bonus of 30 or -50 decisiveness, while non-wanting ones get
        /// CunningBidChance 1 or IsGiveUp.
        /// </summary>
        private void GenerateParticipantQuipAction()
        {
            List<UserAuctionNpc> participantList = this.CurrentAuction.ParticipantList;
            for (int i = 0; i < participantList.Count; i++)
            {
                UserAuctionNpc crtParticipant = participantList[i];
                crtParticipant.IsQuip = false;
                crtParticipant.IsQuipReal = false;
                crtParticipant.BonusDecisiveness = 0;
            }

            // With no participants the count is 0 and the loop below never runs.
            int quipNpcCount = Mathf.Min(UnityEngine.Random.Range(1, MaxQuipNpcCount + 1), participantList.Count);
            int quipNpcGenerated = 0;
            while (quipNpcGenerated < quipNpcCount)
            {
                // Redraws on an NPC already picked; it ends because quipNpcCount never exceeds the
                // participant count.
                int crtParticipantIndex = UnityEngine.Random.Range(0, participantList.Count);
                UserAuctionNpc crtParticipant = participantList.ElementAt(crtParticipantIndex);
                if (crtParticipant.IsQuip)
                {
                    continue;
                }
                quipNpcGenerated++;
                crtParticipant.IsQuip = true;
                crtParticipant.IsQuipReal = UnityEngine.Random.Range(0f, 1f) <= 0.5f;
                
                // Quip Want: Should bid (+ some?) 
                // Quip Not Want: 50% Should give up, 50% chance to and place boosted cunning bid
                if(crtParticipant.IsWant)
                {
                    if(crtParticipant.IsQuipReal)
                    {
                        crtParticipant.BonusDecisiveness = 30;
                    }
                    else
                    {
                        crtParticipant.BonusDecisiveness = -50;
                    }
                }
                else
                {
                    if(crtParticipant.IsQuipReal)
                    {
                        crtParticipant.CunningBidChance = 1f;
                    }
                    else
                    {
                        crtParticipant.IsGiveUp = true;
                    }
                }

                TriggerQuipBubble = crtParticipantIndex;
            }
        }

        /// <summary>
        /// Builds a new BidResult for the slot so each update raises its own notification.
        /// </summary>
        public void SetBidResult(int index, BidResult.StateEnum state, bool isAnimate = false)
        {
            this.TriggerUpdateBidResult = new BidResult()
            {
                ItemIndex = index,
                State = state,
                IsAnimate = isAnimate,
            };
        }

        /// <summary>
        /// Ends the tutorial dialogue wait by entering Intro, which ProgressTime then times out
        /// into the preview stage.
        /// </summary>
        public void OnTutorialDialogueFinished()
        {
            this.ChangeState(AuctionState.Intro);
        }

        /// <summary>
        /// Starts the preview countdown from this call on; the start methods reset the flag, so
        /// each auction needs its own call.
        /// </summary>
        public void BeginPreviewTimer()
        {
            IsBeginPreviewTimer = true;
        }
    }    
}
