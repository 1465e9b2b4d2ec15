/*
 * A lazily created singleton that builds the game's controllers, connects them to each other and
 * to shared services, and then drives their time-based progress. Init must run first: it stores
 * the services it is given and creates each controller, passing the one UserService under many
 * service interfaces and passing controllers made on earlier lines into later constructors. InitUI
 * then hands some of those controllers to the map views. Update ticks the controllers every frame,
 * StartGame loads either the saved museum or the tutorial museum, and ResumeUpdate turns the time
 * since sign-out into offline progress. Two flags, _isInit and _isTutorialFinished, decide how
 * much of this runs.
 */
using UnityEngine;
using System;
using LORVAFEN.Models;
using LORVAFEN.Views;
using LORVAFEN.Vo;
using LORVAFEN.Service;
using LORVAFEN.Controllers;

namespace LORVAFEN.Controllers
{
    /// <summary>
    /// Holds every controller the game uses and exposes each one through an interface property, so
    /// other code reaches them through Instance.
    /// </summary>
    public class GameLogicController
    {
        /// <summary>
        /// Created on the first read of Instance and kept for the rest of the run.
        /// </summary>
        private static GameLogicController _instance;

        /// <summary>
        /// Set only at the end of Init; until then Update returns at once and ticks nothing.
        /// </summary>
        private bool _isInit;
        /// <summary>
        /// Read from the tutorial controller in Init and set to true by FinishTutorial. It decides
        /// whether Update ticks the full game, whether offline time is processed, and which museum
        /// StartGame loads.
        /// </summary>
        private bool _isTutorialFinished;

        /// <summary>
        /// The four map views are stored by InitUI after the controllers exist, because each view's
        /// Init reads controller properties.
        /// </summary>
        private MapView _MapView;
        private MapVisitorView _MapVisitorView;
        private MapTapView _MapTapView;
        private MapObjectRenderView _MapObjectRenderView;

        /// <summary>
        /// One object serves as many services; the service properties further down and most
        /// controller constructors all receive this same instance.
        /// </summary>
        private UserService _UserService;
        private ViewManager _ViewManager;

        private VisitorController _VisitorController;
        private MapController _MapController;
        /// <summary>
        /// The same AuctionPreviewArtController is exposed both as IAuctionController and as
        /// IAuctionPreviewController.
        /// </summary>
        private AuctionPreviewArtController _AuctionController;
        private SwipeController _SwipeController;
        private MapActionController _MapActionController;
        private IncomeController _IncomeController;
        private MuseumUpgradeController _MuseumUpgradeController;
        private ArtifactController _ArtifactController;
        private DecorationController _DecorationController;
        private TrendController _TrendController;
        private AuctionHouseNoFakeController _AuctionHouseController;
        private CaretakerController _CaretakerController;
        private CaretakerSkillController _CaretakerSkillController;
        private CaretakerUpgradeController _CaretakerUpgradeController;
        private RequestController _RequestController;
        private GachaController _GachaController;
        private TapVisitorController _TapVisitorController;
        private ThiefController _ThiefController;
        private NotificationController _NotificationController;
        private CharacterController _CharacterController;
        private TutorialPreviewArtController _TutorialController;
        private TapUIController _TapUIController;
        private IapController _IapController;
        private ChallengeController _ChallengeController;
        /// <summary>
        /// Created only when cheats are enabled in Init; otherwise it stays null, and the
        /// CheatController property returns null.
        /// </summary>
        private CheatController _CheatController;
        private MapObjectRenderController _MapObjectRenderController;
        private ArtifactUpgradeController _ArtifactUpgradeController;
        private IncomeBonusVideoController _IncomeBonusVideoController;
        private AchievementController _AchievementController;
        private FacebookInviteController _FacebookInviteController;
        private CloudController _CloudController;
        private TicketController _TicketController;

        private IapManager _iapManager;
		private Melsatra.Services.SocialService _socialService;
        /// <summary>
        /// Not set by Init; it is resolved on the first read of FacebookManager.
        /// </summary>
        private IFacebookManager _facebookManager;

        private Melsatra.MailService.MailService _MailService;

        /// <summary>
        /// Private so that the only instance comes through Instance.
        /// </summary>
        private GameLogicController() { }


        /// <summary>
        /// Creates the controller with no arguments, so the object it returns still needs Init
        /// before its other properties are filled.
        /// </summary>
        public static GameLogicController Instance
        {
            get
            {
                if (_instance == null) { _instance = new GameLogicController(); }
                return _instance;
            }
        }
        /// <summary>
        /// These properties return the fields assigned in Init, so each one is null until Init has
        /// run.
        /// </summary>
        public IUserDataService UserDataService { get { return _UserService; } }
        public IViewManager ViewManager { get { return _ViewManager; } }
        public IVisitorController VisitorController { get { return _VisitorController;} }
        public IMapController MapController { get { return _MapController;} }
		public IAuctionController AuctionController { get { return _AuctionController;} }
		public IAuctionPreviewController AuctionPreviewController { get { return _AuctionController;} }
		public ISwipeController SwipeController { get { return _SwipeController;} }
		public IMapActionController MapActionController { get { return _MapActionController;} }
		public IIncomeController IncomeController { get { return _IncomeController;} }
		public IMuseumUpgradeController MuseumUpgradeController { get { return _MuseumUpgradeController;} }
		public IArtifactController ArtifactController { get { return _ArtifactController;} }
		public IDecorationController DecorationController { get { return _DecorationController;} }
        /// <summary>
        /// Unlike its neighbours, this property returns the concrete TrendController type rather
        /// than an interface.
        /// </summary>
        public TrendController TrendController { get { return _TrendController;} }
		public IAuctionHouseController AuctionHouseController { get { return _AuctionHouseController;} }
		public ICaretakerController CaretakerController { get { return _CaretakerController;} }
		public ICaretakerSkillController CaretakerSkillController { get { return _CaretakerSkillController;} }
		public ICaretakerUpgradeController CaretakerUpgradeController { get { return _CaretakerUpgradeController;} }
		public IRequestController RequestController { get { return _RequestController;} }
		public IGachaController GachaController { get { return _GachaController;} }
		public ITapVisitorController TapVisitorController { get { return _TapVisitorController;} }
		public IThiefController ThiefController { get { return _ThiefController;} }
        public INotificationController NotificationController { get { return _NotificationController; } }
        public ICharacterController CharacterController { get { return _CharacterController; } }
        public ITutorialController TutorialController { get { return _TutorialController; } }
        public ITapUIController TapUIController { get { return _TapUIController; } }
        public IIapController IapController { get { return _IapController; } }
        public IChallengeController ChallengeController { get { return _ChallengeController; } }
        public ICheatController CheatController { get { return _CheatController; } }
        public IMapObjectRenderController MapObjectRenderController { get { return _MapObjectRenderController; } }
        public IArtifactUpgradeController ArtifactUpgradeController { get { return _ArtifactUpgradeController; } }
        public IIncomeBonusVideoController IncomeBonusVideoController { get { return _IncomeBonusVideoController; } }
        public IAchievementController AchievementController { get { return _AchievementController; } }
        public IFacebookInviteController FacebookInviteController { get { return _FacebookInviteController; } }
        public ICloudController CloudController { get { return _CloudController; } }
        public ITicketController TicketController { get { return _TicketController; } }
        /// <summary>
        /// Every service property from here to StatService returns the same _UserService, seen
        /// through a different interface.
        /// </summary>
        public LORVAFEN.Service.ITranslationService TranslationService { get { return _UserService; } }
        public LORVAFEN.Service.IAuctionHouseService AuctionHouseService { get { return _UserService; } }
        public LORVAFEN.Service.ICaretakerService CaretakerService { get { return _UserService; } }
        public LORVAFEN.Service.IArtifactService ArtifactService { get { return _UserService; } }
        public LORVAFEN.Service.IScriptService ScriptService { get { return _UserService; } }
        public LORVAFEN.Service.ICharacterService CharacterService { get { return _UserService; } }
        public LORVAFEN.Service.IIapDataService IapDataService { get { return _UserService; } }
        public LORVAFEN.Service.IDialogueService DialogueService { get { return _UserService; } }
        public LORVAFEN.Service.IPresentService PresentService { get { return _UserService; } }
        public LORVAFEN.Service.IIncomeService IncomeService { get { return _UserService; } }
        public LORVAFEN.Service.IGemRecoveryService GemRecoveryService { get { return _UserService; } }
        public LORVAFEN.Service.IGeneralConfigService GeneralConfigService { get { return _UserService; } }
        public LORVAFEN.Service.IStatService StatService { get { return _UserService; } }
        public Melsatra.Services.SocialService SocialService { get { return _socialService; } }
        public IIapManager IapManager { get {  return _iapManager; } }
        /// <summary>
        /// Resolves IFacebookManager from Melsatra.SC on first access and caches it. If the resolve
        /// gives null, the next read tries again.
        /// </summary>
        public IFacebookManager FacebookManager
        {
            get
            {
                if(_facebookManager == null)
                {
                    _facebookManager = Melsatra.SC.Resolve<IFacebookManager>();
                }

                return _facebookManager;
            }
        }

        public Melsatra.MailService.IMailService MailService => _MailService;




        /// <summary>
        /// Stores the shared services and then creates the controllers in a fixed order. Several
        /// constructors take controllers created on earlier lines, so moving a line can hand a
        /// constructor a field that has not been set yet. Finishes by reading the tutorial flag
        /// and, if the tutorial is done, processing the time spent offline.
        /// </summary>
        public void Init( UserService userService,
                         ViewManager viewManager,
                         IapManager iapManager,
                         Melsatra.Services.SocialService socialService,
                         Melsatra.MailService.MailService mailService)
        {
            _UserService = userService;
            _ViewManager = viewManager;
            _iapManager = iapManager;
            _socialService = socialService;
            _MailService = mailService;

            // The first controllers need only the user service or controllers created just above.
            // For example, SwipeController takes MuseumUpgradeController, and TapUIController
            // takes SwipeController.
            _IncomeBonusVideoController = new IncomeBonusVideoController(_UserService);
            _MuseumUpgradeController = new MuseumUpgradeController(_UserService, _UserService);
            _SwipeController = new SwipeController(_UserService, MuseumUpgradeController);
            _TapUIController = new TapUIController(SwipeController, _UserService);
            // CharacterController takes the view manager's cache manager and UI config, so
            // viewManager must already be set up when Init is called.
            _CharacterController = new CharacterController(_UserService, ViewManager.CacheManager, ViewManager.UIConfig);

            // Map action, map and visitor controllers form a chain: each takes the one before it.
            _MapActionController = new MapActionController(_UserService, _UserService, CharacterController);
            _MapController = new MapController(_UserService, _UserService, _UserService, _UserService, _UserService, SwipeController, _MapActionController, DecorationController);
            _VisitorController = new VisitorController(_UserService, _MapActionController, _MapController);

            _CaretakerController = new CaretakerController(_UserService, _UserService);
            _ArtifactController = new ArtifactController(MapController, _UserService, _UserService, _MuseumUpgradeController, _CaretakerController, _UserService, _MapActionController);
            _ArtifactUpgradeController = new ArtifactUpgradeController(_UserService, _UserService, _UserService);
            _TrendController = new TrendController(_UserService, _UserService, _UserService, ArtifactController);
            _DecorationController = new DecorationController(MapController, _UserService);
            _CaretakerSkillController = new CaretakerSkillController(_UserService, _UserService);
            // IncomeController takes twelve arguments, including the museum upgrade, artifact,
            // trend, tap UI, artifact upgrade, caretaker skill, caretaker and bonus video
            // controllers, so it must come after all of them.
            _IncomeController = new IncomeController(_UserService, _UserService, _UserService, _UserService, _MuseumUpgradeController, ArtifactController, TrendController, TapUIController, _ArtifactUpgradeController, _CaretakerSkillController, _CaretakerController, _IncomeBonusVideoController);
            // IapController receives the raw iapManager parameter and viewManager, together with
            // the artifact, income, museum upgrade and caretaker controllers.
            _IapController = new IapController(iapManager, _UserService, viewManager, _UserService, ArtifactController, IncomeController, MuseumUpgradeController, CaretakerController);

            _AuctionHouseController = new AuctionHouseNoFakeController(_UserService, _UserService, _UserService, TrendController, _UserService, _MuseumUpgradeController, ArtifactController);
            _CaretakerUpgradeController = new CaretakerUpgradeController(_UserService, _UserService);
            _GachaController = new GachaController(_UserService, CaretakerController, CaretakerSkillController, _UserService, _UserService, _UserService);

            _TapVisitorController = new TapVisitorController(_UserService, _UserService, _VisitorController, _MapActionController, _UserService, _UserService, _MuseumUpgradeController);
            // TicketController needs TapVisitorController, created on the line above, and the view
            // manager's effect manager.
            _TicketController = new TicketController(_UserService, _UserService, _TapVisitorController, ViewManager.EffectManager, _MuseumUpgradeController);

            _ThiefController = new ThiefController(_UserService, _UserService, _UserService, _CaretakerController, ArtifactController, _CaretakerSkillController);

            // RequestController uses the thief and auction house controllers, so it comes after
            // both, and AuctionPreviewArtController in turn takes RequestController.
            _RequestController = new RequestController(_UserService, _UserService, _UserService, _UserService, ArtifactController, _TapVisitorController, _ThiefController, _MuseumUpgradeController, AuctionHouseController, _UserService, _CaretakerSkillController, _CaretakerController, _UserService);
            _AuctionController = new AuctionPreviewArtController(_UserService, _UserService, ViewManager, AuctionHouseController, _UserService, RequestController, ArtifactController, _UserService);

            _ChallengeController = new ChallengeController(_UserService, ArtifactController, _UserService, _CaretakerController);
            // NotificationController needs RequestController and ChallengeController, both
            // assigned above.
            _NotificationController = new NotificationController(_UserService, ArtifactController, _UserService, RequestController, _ChallengeController, _UserService);

            // The tutorial controller takes sixteen arguments, including most controllers built so
            // far, so it is among the last to be created.
            _TutorialController = new TutorialPreviewArtController(_UserService,
                                                                   _ViewManager,
                                                                   _UserService,
                                                                   ArtifactController,
                                                                   CaretakerController,
                                                                   RequestController,
                                                                   SwipeController,
                                                                   MapController,
                                                                   _MapActionController,
                                                                   _UserService,
                                                                   AuctionHouseController,
                                                                   AuctionController,
                                                                   TrendController,
                                                                   _ChallengeController,
                                                                   _GachaController,
                                                                   CharacterController);

            _MapObjectRenderController = new MapObjectRenderController();
            _AchievementController = new AchievementController(SocialService, _UserService);
            _FacebookInviteController = new FacebookInviteController(_UserService, _UserService, CaretakerController);
            _CloudController = new CloudController(_UserService);
            // MapActionController is given GetObserveArtifactAnimation as a delegate. It can then
            // ask, by exhibit id, which animation a visitor plays, and that answer comes from the
            // artifact and trend controllers.
            _MapActionController.SetObserveArtifactAnimationFunc(GetObserveArtifactAnimation);
            // The thief controller is created before the tutorial controller, so it receives the
            // tutorial controller through this setter afterwards.
            _ThiefController.SetTutorialController(_TutorialController);


            // Runs only when cheats are enabled for the application: it builds the cheat
            // controller and hands controllers to a DebugView if the scene has one.
            if (Melsatra.ApplicationDetails.CurrentDetails.EnableCheat)
            {
                _CheatController = new CheatController(_UserService, _UserService, _RequestController, _UserService, _CaretakerController, ArtifactController, _ThiefController, _GachaController);

                // FindObjectOfType returns null when no active DebugView is loaded, and then the
                // wiring below is skipped.
                DebugView debugView = UnityEngine.Object.FindObjectOfType<DebugView>();
                if (debugView != null)
                {
                    debugView.AuctionController = _AuctionController;
                    debugView.TrendController = _TrendController;
                    debugView.AuctionHouseNoFakeController = _AuctionHouseController;
                    debugView.RequestController = _RequestController;
                    debugView.CaretakerController = _CaretakerController;
                    debugView.UserService = _UserService;
                    debugView.ViewManager = _ViewManager;
                    debugView.ArtifactController = _ArtifactController;
                    debugView.ThiefController = _ThiefController;
                }
            }

            // Marked initialised only after every controller exists, so Update never ticks a
            // partly built set.
            _isInit = true;
            _isTutorialFinished = _TutorialController.IsTutorialFinished(TutorialFlag.EndTutorial);

            // On startup, offline progress runs only when the tutorial has already been finished;
            // before that, ResumeUpdate would return at once anyway.
            if(_isTutorialFinished)
            {
                this.ResumeUpdate(false);
            }
        }

        /// <summary>
        /// Picks the animation name for a visitor looking at an exhibit. If the exhibit holds an
        /// artifact with an id above zero that matches the current trend, it picks one of three
        /// reactions at random. If the artifact does not match the trend, the visitor stands idle.
        /// If there is no artifact, or its id is zero or below, the visitor is disappointed.
        /// </summary>
        private string GetObserveArtifactAnimation(int exhibitId)
        {
            IUserMapArtifact userMapArtifact = ArtifactController.GetUserMapArtifact(exhibitId);

            if (userMapArtifact != null && userMapArtifact.ArtifactId > 0)
            {
                if(TrendController.IsTrendMatch(userMapArtifact.UserArtifact))
                {
                    // The int overload of Random.Range excludes its upper bound, so the result is
                    // 0, 1 or 2, and each value has a case.
                    switch(UnityEngine.Random.Range(0, 3))
                    {
                        case 0: return "GuestAmazeBack";
                        case 1: return "GuestTakePhotoBack";
                        case 2: return "GuestAppreciateBack";
                    }
                }
                else
                {
                    return "GuestStandIdleBack";
                }
            }

            return "GuestDisapointedBack";
        }


        /// <summary>
        /// Stores each view and initialises it with controllers, so it must be called after Init.
        /// The map view is set up first because the tap and visitor views receive it, and the tap
        /// view also receives its Camera.
        /// </summary>
        public void InitUI(MapTapView mapTapView, MapVisitorView mapVisitorView, MapView mapView, MapObjectRenderView mapObjectRenderView)
        {
            _MapView = mapView;
            _MapView.Init(MapController, ArtifactController);

            _MapTapView = mapTapView;
            // The tap view gets the UI canvas RectTransform from the view manager, along with the
            // income, tap visitor, tap UI and map controllers that handle taps.
            _MapTapView.Init(_MapView, ViewManager.UICanvas.GetComponent<RectTransform>(), _MapView.Camera, ViewManager.EffectManager, IncomeController, TapVisitorController, TapUIController, MapController);

            _MapVisitorView = mapVisitorView;
            _MapVisitorView.Init(_MapActionController, CharacterController, _VisitorController, _MapView);

            _MapObjectRenderView = mapObjectRenderView;
            _MapObjectRenderView.Init(MapObjectRenderController);
        }


        /// <summary>
        /// Advances the controllers by the frame's elapsed time in seconds. The auction preview
        /// controller ticks as soon as Init has finished, even during the tutorial; the rest tick
        /// only after the tutorial is done, in the fixed order below.
        /// </summary>
        public void Update(float deltaTime)
        {
            if (!_isInit) { return; }

            _AuctionController.ProgressTime(deltaTime);

            if (!_isTutorialFinished) { return; }

            _VisitorController.ProgressTime(deltaTime);
            _MapActionController.ProgressTime(deltaTime);
            _TrendController.ProgressTime(deltaTime);
            _AuctionHouseController.ProgressTime(deltaTime);
            _RequestController.ProgressTime(deltaTime);
            _ThiefController.ProgressTime(deltaTime);
            _IncomeController.ProgressTime(deltaTime);
            _GachaController.ProgressTime(deltaTime);
            _IncomeBonusVideoController.ProgressTime(deltaTime);
            _IapController.ProgressTime(deltaTime);
            _TicketController.ProgressTime(deltaTime);
        }


        /// <summary>
        /// After the tutorial, it loads the saved layout by CurrentLayoutId with the name
        /// "Default", reloads trend effects and checks the starter pack; before that, it loads the
        /// tutorial museum instead. In both cases it then ends the loading screen, shows the game
        /// view, allows swiping and lets the tutorial controller decide whether to start.
        /// </summary>
        public void StartGame()
        {
            if (_isTutorialFinished)
            {
                MapController.LoadMuseum(_UserService.CurrentLayoutId, "Default");
                TrendController.CheckLoadTrendEffects();
                _IapController.CheckLoadStarterPack();
            }
            else
            {
                TutorialController.LoadTutorialMuseum();
            }
            
            _ViewManager.FinishLoading();
            _ViewManager.GoToGameView();

            SwipeController.CanSwipe = true;
            TutorialController.CheckStartTutorial();
        }


        /// <summary>
        /// Setting the flag makes Update tick the full controller list from the next frame on. It
        /// does not process offline time, and it resets any drag that was in progress.
        /// </summary>
        public void FinishTutorial()
        {
            _isTutorialFinished = true;
            this.SwipeController.ResetDrag();
            _IapController.CheckLoadStarterPack();
        }

        /// <summary>
        /// Turns the time since the last sign-out into offline progress, and only after the
        /// tutorial. For example, a sign-out at 10:00:00 UTC followed by a resume at 10:05:30 UTC
        /// gives 330 seconds.
        /// </summary>
        public void ResumeUpdate(bool fromPause)
        {
            if (!_isTutorialFinished) { return; }

            // Both times are compared in UTC. If SignOutTime is later than now, the span is
            // negative, and ProcessOfflineTime rejects it.
            TimeSpan offlineTimeSpan = DateTime.UtcNow - _UserService.SignOutTime;
            float timePassedSinceSignOut = (float)offlineTimeSpan.TotalSeconds;

            ProcessOfflineTime(timePassedSinceSignOut);
        }


        /// <summary>
        /// Passes the same number of seconds to each controller in turn. A negative value logs an
        /// error and skips all of them, while zero is passed on. Unlike Update, the visitor, map
        /// action and ticket controllers receive no offline time here.
        /// </summary>
        private void ProcessOfflineTime(float timeDiffInSec)
        {
            if(timeDiffInSec < 0f)
            {
                Debug.LogError(string.Format("process offline time was negative value: {0}", timeDiffInSec));
                return;
            }
            _IncomeController.ProcessOfflineTime(timeDiffInSec);
            _RequestController.ProcessOfflineTime(timeDiffInSec);
            _AuctionHouseController.ProcessOfflineTime(timeDiffInSec);
            _TrendController.ProcessOfflineTime(timeDiffInSec);
            _ThiefController.ProcessOfflineTime(timeDiffInSec);
            _GachaController.ProcessOfflineTime(timeDiffInSec);
            _IncomeBonusVideoController.ProcessOfflineTime(timeDiffInSec);
            _IapController.ProcessOfflineTime(timeDiffInSec);
        }


    }
}
