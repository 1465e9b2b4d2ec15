using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;

namespace LORVAFEN.Controllers
{
    /// <summary>
    /// Drives the tutorial of a new player, step by step in the order of <see cref="TutorialOrder"/>, from the
    /// intro dialogue to <see cref="TutorialFlag.EndTutorial"/>. A step shows its dialogue (the tutorial row's
    /// dialogue set), its own view and its tooltips (the row's tooltip count), and is finished when they report
    /// back, or when the view that ends it calls <see cref="FinishTutorial"/>. The auction is the preview-art one.
    /// </summary>
    public class TutorialPreviewArtController : Disposable, ITutorialController, INotifyPropertyChanged
    {
        /// <summary>
        /// Museum name passed to every LoadMuseum call made by the tutorial.
        /// </summary>
        private const string MuseumName = "Default";
        /// <summary>
        /// Obtain method recorded for each artifact the tutorial grants.
        /// </summary>
        private const string ObtainMethod = "Tutorial";
        /// <summary>
        /// Pan durations in seconds, handed to the pan popup.
        /// </summary>
        private const float PanMuseumTime = 3f;
        private const float PanToArtifactTime = 1.5f;

        /// <summary>
        /// The steps of the tutorial, in the order they are played.
        /// </summary>
        private static readonly TutorialFlag[] TutorialOrder =
        {
            TutorialFlag.IntroDialogue,
            TutorialFlag.SelectCharacter,
            TutorialFlag.PanMuseum,
            TutorialFlag.GoToAuction,
            TutorialFlag.Auction,
            TutorialFlag.GoToPlaceArtifact,
            TutorialFlag.ScrollToArtifact,
            TutorialFlag.StolenMonaLisaDialogue,
            TutorialFlag.StolenMonaLisa,
            TutorialFlag.MuseumOnFire,
            TutorialFlag.NewMuseumDialogue,
            TutorialFlag.PanToArtifact,
            TutorialFlag.NewMuseumDialogue2,
            TutorialFlag.LoanDialogue,
            TutorialFlag.LoanCoin,
            TutorialFlag.ThiefCardDialogue,
            TutorialFlag.ThiefCardCutscene,
            TutorialFlag.ChallengeDialogue1,
            TutorialFlag.ChallengeInvite,
            TutorialFlag.Challenge,
            TutorialFlag.HireCaretaker,
            TutorialFlag.AppointCaretaker,
            TutorialFlag.FirstRequest,
            TutorialFlag.EndTutorial,
        };

        private bool _triggerTutorialChanged;
        private TutorialTooltip _triggerTooltipRegistered;
        /// <summary>
        /// Tooltips registered by the views, per step. Entries that compare equal to null are
        /// pruned on every register and read.
        /// </summary>
        private readonly Dictionary<TutorialFlag, List<TutorialTooltip>> _tutorialTooltipDict = new Dictionary<TutorialFlag, List<TutorialTooltip>>();

        public TutorialPreviewArtController(ITutorialService tutorialService, ViewManager viewManager, IUserDataService userDataService,
                                            IArtifactController artifactController, ICaretakerController caretakerController,
                                            IRequestController requestController, ISwipeController swipeController,
                                            IMapController mapController, IMapActionController mapActionController,
                                            IMapService mapService, IAuctionHouseController auctionHouseController,
                                            IAuctionController auctionController, ITrendController trendController,
                                            IChallengeController challengeController, IGachaController gachaController,
                                            ICharacterController characterController)
        {
            this.TutorialService = tutorialService;
            this.ViewManager = viewManager;
            this.UserDataService = userDataService;
            this.ArtifactController = artifactController;
            this.CaretakerController = caretakerController;
            this.RequestController = requestController;
            this.SwipeController = swipeController;
            this.MapController = mapController;
            this.MapActionController = mapActionController;
            this.MapService = mapService;
            this.AuctionHouseController = auctionHouseController;
            this.AuctionController = auctionController;
            this.TrendController = trendController;
            this.ChallengeController = challengeController;
            this.GachaController = gachaController;
            this.CharacterController = characterController;

            // Shows the auction tooltips when the tutorial auction opens. The subscription is
            // disposed with this controller.
            AddDisposable(PropertyWeakSubscription.Subscribe(this.AuctionController, () => this.AuctionController.TriggerAuctionStateChanged, OnAuctionStateChanged));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #region Services
        private ITutorialService TutorialService { get; set; }
        private ViewManager ViewManager { get; set; }
        private IUserDataService UserDataService { get; set; }
        private IMapService MapService { get; set; }
        #endregion Services

        #region Controllers
        private IArtifactController ArtifactController { get; set; }
        private ICaretakerController CaretakerController { get; set; }
        private IRequestController RequestController { get; set; }
        private ISwipeController SwipeController { get; set; }
        private IMapController MapController { get; set; }
        private IMapActionController MapActionController { get; set; }
        private IAuctionHouseController AuctionHouseController { get; set; }
        private IAuctionController AuctionController { get; set; }
        private ITrendController TrendController { get; set; }
        private IChallengeController ChallengeController { get; set; }
        private IGachaController GachaController { get; set; }
        private ICharacterController CharacterController { get; set; }
        #endregion Controllers

        #region ITutorialController

        public bool TriggerTutorialChanged
        {
            get { return _triggerTutorialChanged; }
            private set
            {
                // The setter raises the notification every time, even with the same value, so each
                // finished step reaches listeners.
                _triggerTutorialChanged = value;
                this.RaisePropertyChanged("TriggerTutorialChanged", PropertyChanged);
            }
        }

        public TutorialTooltip TriggerTooltipRegistered
        {
            get { return _triggerTooltipRegistered; }
            private set
            {
                _triggerTooltipRegistered = value;
                this.RaisePropertyChanged("TriggerTooltipRegistered", PropertyChanged);
            }
        }

        public int TutorialGainCaretakerId { get { return TutorialService.TutorialGainCaretakerId; } }

        public int TutorialRequestId { get { return TutorialService.TutorialRequestId; } }

        public int TutorialArtifactId { get { return TutorialService.TutorialArtifactId; } }

        /// <summary>
        /// Starts the first step the player has not finished. False once the tutorial is over.
        /// </summary>
        public bool CheckStartTutorial()
        {
            if (IsTutorialFinished(TutorialFlag.EndTutorial))
            {
                return false;
            }

            // Never empty: EndTutorial is unfinished here and is in the order.
            StartTutorial(TutorialOrder.First(x => !TutorialService.HasTutorialFlag(x)));
            return true;
        }

        /// <summary>
        /// A step is finished once its flag is set; every step is, once the tutorial is over (finished or skipped).
        /// </summary>
        public bool IsTutorialFinished(TutorialFlag tutorialFlag = TutorialFlag.EndTutorial)
        {
            return TutorialService.HasTutorialFlag(TutorialFlag.EndTutorial) || TutorialService.HasTutorialFlag(tutorialFlag);
        }

        public void RegisterTutorialTooltip(TutorialTooltip tutorialTooltip)
        {
            List<TutorialTooltip> tooltipList;
            if (!_tutorialTooltipDict.TryGetValue(tutorialTooltip.TutorialFlag, out tooltipList))
            {
                tooltipList = new List<TutorialTooltip>();
                _tutorialTooltipDict.Add(tutorialTooltip.TutorialFlag, tooltipList);
            }

            // A tooltip re-registered, or a new one with the same index, replaces the old one, so
            // each index appears once per step.
            tooltipList.RemoveAll(x => x == null || x == tutorialTooltip || x.Index == tutorialTooltip.Index);
            tooltipList.Add(tutorialTooltip);

            TriggerTooltipRegistered = tutorialTooltip;
        }

        public List<TutorialTooltip> GetTutorialTooltipList(TutorialFlag tutorialFlag)
        {
            List<TutorialTooltip> tooltipList;
            if (!_tutorialTooltipDict.TryGetValue(tutorialFlag, out tooltipList))
            {
                // A fresh empty list, not stored, for a step with no tooltips registered.
                return new List<TutorialTooltip>();
            }

            tooltipList.RemoveAll(x => x == null);
            // The stored list itself, not a copy.
            return tooltipList;
        }

        /// <summary>
        /// The dialogue set shown before each tooltip, by tooltip index. A new dictionary each call: the popup removes
        /// the dialogues it has shown.
        /// </summary>
        public Dictionary<int, TutorialTooltipDialogue> GetTutorialTooltipDialogueDict(string tutorialFlag)
        {
            Dictionary<int, TutorialTooltipDialogue> tooltipDialogueDict = new Dictionary<int, TutorialTooltipDialogue>();
            foreach (TutorialTooltipDialogue tooltipDialogue in TutorialService.GetTutorialTooltipDialogueList(tutorialFlag))
            {
                // A later dialogue with the same tooltip index replaces the earlier one.
                tooltipDialogueDict[tooltipDialogue.TooltipIndex] = tooltipDialogue;
            }

            return tooltipDialogueDict;
        }

        /// <summary>
        /// Marks a step finished and starts the step after it. Ignored for a step already finished and once the
        /// tutorial is over.
        /// </summary>
        public void FinishTutorial(TutorialFlag tutorialFlag)
        {
            if (IsTutorialFinished(tutorialFlag))
            {
                return;
            }
            // There is no step after the last one, so the end goes through EndTutorial instead of
            // the search below.
            if (tutorialFlag == TutorialFlag.EndTutorial)
            {
                EndTutorial();
                return;
            }

            // The flag is set before the search, so the search skips this step.
            TutorialService.SetTutorialFlag(tutorialFlag);
            TriggerTutorialChanged = true;

            // For a flag outside TutorialOrder, IndexOf gives -1 and the search starts from the
            // first step.
            int index = Array.IndexOf(TutorialOrder, tutorialFlag);
            StartTutorial(TutorialOrder.Skip(index + 1).First(x => !TutorialService.HasTutorialFlag(x)));
        }

        /// <summary>
        /// The tutorial's own museum until the museum burns, the player's museum from then on.
        /// </summary>
        public void LoadTutorialMuseum()
        {
            int layoutId = IsTutorialFinished(TutorialFlag.MuseumOnFire) ? UserDataService.CurrentLayoutId : TutorialService.TutorialLayoutId;
            MapController.LoadMuseum(layoutId, MuseumName);
        }

        /// <summary>
        /// Called by the auction entry when the player enters the auction during the tutorial: the tutorial auction
        /// sells the one tutorial artifact at the auction's market value. Its tooltips show once its curtain is open.
        /// </summary>
        public void StartTutorialAuction()
        {
            // Also ends GoToAuction if the player enters the auction before its tooltips finish;
            // the later call from the tooltips is then ignored. The Auction step this starts waits
            // for the auction.
            FinishTutorial(TutorialFlag.GoToAuction);

            int auctionId = TutorialService.TutorialAuctionId;
            IUserAuction userAuction = AuctionHouseController.GetUserAuctionList().FirstOrDefault(x => x.AuctionId == auctionId);
            // With no auction of that id, the artifact is listed at price 0.
            long auctionPrice = userAuction != null ? userAuction.AuctionValue : 0;

            List<UserAuctionItem> overrideList = new List<UserAuctionItem>()
            {
                AuctionHouseController.GenerateUserAuctionItem(TutorialArtifactId, auctionPrice),
            };
            AuctionController.StartPreviewTutorialAuction(auctionId, overrideList);
        }

        /// <summary>
        /// Ends the tutorial at once, as a finished one ends, in the player's own museum, with what its steps give:
        /// the coin gift and the loan, the tutorial artifacts and the tutorial caretaker.
        /// </summary>
        public void SkipTutorial()
        {
            if (IsTutorialFinished(TutorialFlag.EndTutorial))
            {
                return;
            }

            // Coins come only for gift and loan steps not yet finished. Skipping after GoToAuction
            // but before LoanCoin gives only the loan.
            UserDataService.GainCurrency(Currency.Coin,
                (IsTutorialFinished(TutorialFlag.GoToAuction) ? 0 : TutorialService.TutorialGiveCoin) +
                (IsTutorialFinished(TutorialFlag.LoanCoin) ? 0 : TutorialService.TutorialLoanCoin));
            foreach (int artifactId in TutorialService.TutorialArtifactList)
            {
                ArtifactController.GainArtifact(artifactId, ObtainMethod);
            }
            CaretakerController.UnlockCaretaker(TutorialGainCaretakerId);
            MapController.LoadMuseum(UserDataService.CurrentLayoutId, MuseumName);
            // Starts the player at the first swipe block of the loaded museum.
            SwipeController.SetBlock(0);
            ChallengeController.InitChallenge(); // as the skipped ChallengeInvite step does
            // Last: once the end flag is set, every step reads as finished.
            EndTutorial();
        }

        #endregion ITutorialController

        #region Steps

        private void StartTutorial(TutorialFlag tutorialFlag)
        {
            // Rows are looked up by the step's enum name. With no row, the step has no dialogue
            // and no tooltips and passes straight through them.
            Tutorial tutorial = TutorialService.GetTutorial(tutorialFlag.ToString());
            int dialogueSetId = tutorial != null ? tutorial.DialogueSetId : 0;
            int tooltipCount = tutorial != null ? tutorial.TooltipCount : 0;
            Action finish = () => FinishTutorial(tutorialFlag);

            switch (tutorialFlag)
            {
                case TutorialFlag.SelectCharacter:
                    ViewManager.GoToSelectCharacterView(finish);
                    break;

                case TutorialFlag.PanMuseum:
                    ShowDialogue(tutorialFlag, dialogueSetId, () =>
                        ViewManager.GoToPanMuseumPopup(GetLastBlock(), PanMuseumTime, tutorialFlag, FinishTutorial));
                    break;

                case TutorialFlag.GoToAuction:
                    // Order: dialogue, then the coin gift, then the tooltips, then the step is
                    // finished.
                    ShowDialogue(tutorialFlag, dialogueSetId, () =>
                        GainCoin(tutorialFlag, TutorialService.TutorialGiveCoin, () =>
                            ShowTooltip(tutorialFlag, tooltipCount, finish)));
                    break;

                case TutorialFlag.Auction:
                    // begins when the player enters the auction: AuctionEntryView → StartTutorialAuction;
                    // finished by AuctionResultView
                    break;

                case TutorialFlag.ScrollToArtifact:
                    // The flag reported by the scroll view is not used.
                    ViewManager.GoToScrollTooltipView(GetArtifactBlock(TutorialArtifactId), tutorialFlag, flag =>
                        ShowTooltip(tutorialFlag, tooltipCount, finish));
                    break;

                case TutorialFlag.StolenMonaLisa:
                    // finished by ThiefCutsceneView when it leaves
                    ViewManager.GoToThiefCutsceneView(ScriptSlide.TutorialThiefScriptId, TutorialArtifactId,
                        TutorialService.TutorialThiefId, new List<int>(), 0, false);
                    break;

                case TutorialFlag.MuseumOnFire:
                    // the popup plays the dialogue set itself, then loads the player's museum
                    ViewManager.GoToMuseumOnFirePopup(dialogueSetId, index => finish());
                    break;

                case TutorialFlag.PanToArtifact:
                    // Only the tutorial artifacts not yet owned are granted, so running this step
                    // again grants nothing twice. Artifacts with no user record are passed over.
                    foreach (int artifactId in TutorialService.TutorialArtifactList)
                    {
                        IUserArtifact userArtifact = ArtifactController.GetUserArtifact(artifactId);
                        if (userArtifact != null && !userArtifact.IsOwned)
                        {
                            ArtifactController.GainArtifact(artifactId, ObtainMethod);
                        }
                    }
                    ViewManager.GoToPanMuseumPopup(GetArtifactBlock(TutorialArtifactId), PanToArtifactTime, tutorialFlag, FinishTutorial);
                    break;

                case TutorialFlag.LoanCoin:
                    GainCoin(tutorialFlag, TutorialService.TutorialLoanCoin, finish);
                    break;

                case TutorialFlag.ThiefCardCutscene:
                    // finished by ThiefCutsceneView when it leaves
                    ViewManager.GoToThiefCutsceneView(ScriptSlide.TutorialThiefCardScriptId, TutorialArtifactId,
                        TutorialService.TutorialThiefId, new List<int>(), 0, false);
                    break;

                case TutorialFlag.ChallengeInvite:
                    // finished by ChallengeInviteView when it closes
                    ChallengeController.InitChallenge();
                    ViewManager.GoToChallengeInviteView();
                    break;

                case TutorialFlag.HireCaretaker:
                    // the gacha hires the tutorial caretaker while this step runs; it is the player's once the step ends
                    ShowDialogue(tutorialFlag, dialogueSetId, () =>
                        ShowTooltip(tutorialFlag, tooltipCount, () =>
                        {
                            CaretakerController.UnlockCaretaker(TutorialGainCaretakerId);
                            finish();
                        }));
                    break;

                case TutorialFlag.FirstRequest:
                    IUserRequest userRequest = RequestController.GetUserRequest(TutorialRequestId);
                    // The request starts only from state None, so a resumed step leaves a request
                    // in progress alone.
                    if (userRequest != null && userRequest.State == RequestState.None)
                    {
                        RequestController.StartTutorialRequest(TutorialRequestId);
                    }
                    ShowTooltip(tutorialFlag, tooltipCount, finish);
                    break;

                case TutorialFlag.EndTutorial:
                    // Reached when FirstRequest finishes, or when a player resumes with every
                    // other step finished.
                    EndTutorial();
                    break;

                default:
                    // the dialogue steps, and the steps of tooltips only (GoToPlaceArtifact, Challenge, AppointCaretaker)
                    ShowDialogue(tutorialFlag, dialogueSetId, () => ShowTooltip(tutorialFlag, tooltipCount, finish));
                    break;
            }
        }

        private void EndTutorial()
        {
            TutorialService.SetTutorialFlag(TutorialFlag.EndTutorial);
            TriggerTutorialChanged = true;
            // Trend effects are refreshed once the tutorial is over.
            TrendController.CheckLoadTrendEffects();
            GameLogicController.Instance.FinishTutorial();
        }

        /// <summary>
        /// The tutorial dialogue of a step, if it has one. A skipped tutorial reports EndTutorial: the step goes no further.
        /// </summary>
        private void ShowDialogue(TutorialFlag tutorialFlag, int dialogueSetId, Action onFinished)
        {
            // A set id of zero or less means the step has no dialogue.
            if (dialogueSetId <= 0)
            {
                onFinished();
                return;
            }

            ViewManager.ShowTutorialDialoguePopup(dialogueSetId, tutorialFlag, flag =>
            {
                if (flag == tutorialFlag)
                {
                    onFinished();
                }
            });
        }

        private void ShowTooltip(TutorialFlag tutorialFlag, int tooltipCount, Action onFinished)
        {
            // With no tooltips the step continues at once.
            if (tooltipCount <= 0)
            {
                onFinished();
                return;
            }

            // Whatever tooltip index is reported, the step continues.
            ViewManager.ShowTutorialToolTip(tutorialFlag, tooltipCount, index => onFinished());
        }

        /// <summary>
        /// Stores the coins at once and shows them when the mass coin effect ends.
        /// </summary>
        private void GainCoin(TutorialFlag tutorialFlag, long amount, Action onFinished)
        {
            if (amount <= 0)
            {
                onFinished();
                return;
            }

            long startAmount = UserDataService.UserCoin;
            // The coins are saved in the buffer now and moved to the main balance when the effect
            // ends. With 100 coins and a gift of 500, the popup counts from 100 to 600.
            UserDataService.AddToBuffer(Currency.Coin, amount);
            ViewManager.ShowMassGainCoinPopup(startAmount, startAmount + amount, tutorialFlag, flag =>
            {
                UserDataService.MoveBufferToMain(Currency.Coin, amount);
                onFinished();
            });
        }

        private void OnAuctionStateChanged()
        {
            // Only the tutorial auction, and only while its step is unfinished.
            if (AuctionController.TriggerAuctionStateChanged == AuctionState.Tutorial && !IsTutorialFinished(TutorialFlag.Auction))
            {
                Tutorial tutorial = TutorialService.GetTutorial(TutorialFlag.Auction.ToString());
                // The callback does nothing: AuctionResultView finishes the step.
                ViewManager.ShowTutorialAuctionPreviewArtToolTip(TutorialFlag.Auction, tutorial != null ? tutorial.TooltipCount : 0, index => { });
            }
        }

        /// <summary>
        /// The last block the player can swipe to.
        /// </summary>
        private int GetLastBlock()
        {
            if (MapService.UserMapLayout == null)
            {
                return 0;
            }

            // Unlocked non-Buffer blocks, counted from 0. With five such blocks the last is 4;
            // with none, 0.
            return Math.Max(0, MapService.UserMapLayout.Count(x => x.Type != MuseumBlockType.Buffer && x.IsUnlocked) - 1);
        }

        /// <summary>
        /// The swipe block that shows the exhibit of an artifact, 0 if it is not on show. As the HUD counts them, swipe block
        /// i is the shown block i + 1 (shown block 0 is the entrance).
        /// </summary>
        private int GetArtifactBlock(int artifactId)
        {
            IUserMapArtifact userMapArtifact = ArtifactController.GetUserMapArtifactList().FirstOrDefault(x => x.ArtifactId == artifactId);
            if (userMapArtifact == null || MapService.UserMapLayout == null)
            {
                return 0;
            }

            List<UserMuseumBlock> shownBlockList = MapService.UserMapLayout.Where(x => x.IsUnlocked).ToList();
            // FindIndex gives -1 when the exhibit is not shown, and 0 for the entrance; both give
            // 0. An exhibit at shown block 3 gives swipe block 2.
            return Math.Max(0, shownBlockList.FindIndex(x => x.ExhibitIndex == userMapArtifact.ExhibitIndex) - 1);
        }

        #endregion Steps
    }
}
