/*
 * Boots the game: Awake registers any skin details not yet held and starts a chain that shows the
 * loading view, opens the SQLite database, upgrades it for the current app version and then sets
 * up services across several frames. The services are created in a fixed order because later steps
 * read earlier ones: the track-event service feeds UserService, the registered AppsFlyerService is
 * resolved by the purchase manager, and all of them go into GameLogicController before StartGame.
 * Afterwards it saves user data on pause and quit, and every frame it handles the Escape key and
 * adds to the user's game time.
 */
using System.Collections;
using Melsatra;
using Melsatra.IAPService;
using Melsatra.MailService;
using Melsatra.Services;
using Melsatra.SocialPlatformService;
using Melsatra.TrackEventService;
using LORVAFEN;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.Views;
using UnityEngine;
using Melsatra.AdsService;

namespace LORVAFEN.Controllers
{
    public class GameManager : MonoBehaviour
    {
        public ApplicationSkin ApplicationSkin;
        public GameApplicationDetails[] ApplicationDetailsSettings;
        /// <summary>
        /// Indexes the settings array by the enum's numeric value, so the array needs one entry per
        /// skin in the enum's order.
        /// </summary>
        public GameApplicationDetails CurrentApplicationDetails
        {
            get
            {
                return ApplicationDetailsSettings[(int)ApplicationSkin];
            }
        }

        //Views
        private ViewManager _viewManager;
        private MapView _mapView;
        private MapVisitorView _mapVisitorView;
        private TMTSQLiteDatabaseService _sqliteDatabaseService;
        private UserService _userService;
        private IapManager _iapManager;
        private SocialService _socialService;
        private FacebookService _facebookService;
        private MapTapView _mapTapView;
        private MapObjectRenderView _mapObjectRenderView;
        private ITrackEventService _trackEventService;

        private void Awake()
        {
            Application.targetFrameRate = 60;
            foreach (ApplicationSkin appSkin in System.Enum.GetValues(typeof(ApplicationSkin)))
            {
                // Skips skins that ApplicationDetails already holds, so each skin is added only
                // once.
                if (!ApplicationDetails.Has(appSkin))
                {
                    ApplicationDetails.Add(appSkin, ApplicationDetailsSettings[(int)appSkin]);
                }
            }
            ApplicationDetails.CurrentSkin = ApplicationSkin;

            GameStart();
        }

        private void GameStart()
        {
            Common.UpdateGameSession();

            RegisterViewAndMapManager();

            _viewManager.ShowLoading();

            StartCoroutine(GameInit());
        }

        //Register
        private void RegisterViewAndMapManager()
        {
            // GameObject.Find returns null for a missing name, so each of these scene objects has
            // to exist or GetComponent throws; three components come from the one MapView object.
            _viewManager = GameObject.Find("ViewManager").GetComponent<ViewManager>();
            _viewManager.Init();
            _mapView = GameObject.Find("MapView").GetComponent<MapView>();
            _mapVisitorView = GameObject.Find("MapView").GetComponent<MapVisitorView>();
            _mapTapView = GameObject.Find("MapView").GetComponent<MapTapView>();
            _mapObjectRenderView = GameObject.Find("MapObjectRenderView").GetComponent<MapObjectRenderView>();
        }

        private IEnumerator GameInit()
        {
            // Database setup starts after the current frame, including the loading view, has
            // finished rendering.
            yield return new WaitForEndOfFrame();

            RegisterDatabase(successdb =>
            {
                if (successdb)
                {
                    // The whole preload chain continues only from here, after the database reports
                    // success.
                    StartCoroutine(PreloadService());
                }
            });
        }

        private IEnumerator PreloadService()
        {
            //Facebook
            RegisterFacebookService();
            RegisterAdService();
            RegisterAppsFlyerService();
            // Must precede the UserService setup below, which receives the track-event field this
            // sets.
            RegisterTrackEventService();
            yield return new WaitForEndOfFrame();

            _userService = new UserService();
            _userService.Init(_sqliteDatabaseService);
            _userService.SetTrackEventService(_trackEventService);
            yield return new WaitForEndOfFrame();

            //In-app purchase
            _iapManager = new IapManager();
            // Relies on the AppsFlyerService registered just above.
            _iapManager.Init(new IAPService(), _userService, _trackEventService, SC.Resolve<AppsFlyerService>());
            yield return new WaitForEndOfFrame();

            _socialService = new SocialService();
            SC.RegisterSingleton<ISocialManager>(new SocialManager(_socialService));
            if (_socialService.CanInitAtBegin())
            {
                _socialService.Init(null);
            }
            yield return new WaitForEndOfFrame();

            // Cheat builds use a fixed mail user name; other builds use the device identifier.
            string username = CurrentApplicationDetails.EnableCheat ? "abc" : SystemInfo.deviceUniqueIdentifier;
            MailService.Instance.Init(_sqliteDatabaseService.Connection, username, "lorvafen", success =>
            {
                if (success)
                {
                    MailService.Instance.GetMailList(null, true);
                }
            });
            yield return new WaitForEndOfFrame();

            //PreloadData
            yield return StartCoroutine(_userService.PreloadAsync());

            // Reached only after PreloadAsync has finished, since yielding a started coroutine
            // waits for it.
            GameLogicController.Instance.Init(_userService, _viewManager, _iapManager, _socialService, MailService.Instance);
            GameLogicController.Instance.InitUI(_mapTapView, _mapVisitorView, _mapView, _mapObjectRenderView);

            FinishPreloadService();
        }

        private void RegisterAdService()
        {
            IAdsService service = UnityEngine.Object.FindObjectOfType<IronSourceService>();

            ClientIronSourceConfig config = new ClientIronSourceConfig();

            config.UserId = SystemInfo.deviceUniqueIdentifier;
            config.AppVersion = CurrentApplicationDetails.ApplicationVersion;
            config.IronSourceAppKey = CurrentApplicationDetails.IronSourceInfo.AppId;
            config.IsDebug = CurrentApplicationDetails.EnableCheat;

            foreach (var zoneInfo in CurrentApplicationDetails.IronSourceInfo.ZoneInfo)
            {
                // Zone ids are keyed by name; a repeated name keeps the last zone listed.
                config.ZoneIdDictionary[zoneInfo.Name] = zoneInfo.ZoneID;
            }

            service.Init(config);
            SC.RegisterSingleton<IAdsService>(service);
        }

        private void RegisterTrackEventService()
        {
            TenjinService obj = new TenjinService();
            // Passes true only when cheats are disabled.
            obj.Init(!GameApplicationDetails.CurrentDetails.EnableCheat);
            SC.RegisterSingleton<ITrackEventService>(obj);
            _trackEventService = obj;
        }

        public void RegisterAppsFlyerService()
        {
            AppsFlyerService appsFlyerService = new AppsFlyerService();
            SC.RegisterSingleton(appsFlyerService);
            appsFlyerService.Init();
        }

        private void RegisterFacebookService()
        {
            IFacebookService facebookService = GameObject.Find("FacebookService").GetComponent<FacebookService>();
            FacebookManager manager = new FacebookManager();

            SC.RegisterSingleton<IFacebookManager>(manager);

            manager.Init(facebookService, inited =>
            {
                if (!inited)
                {
                    UnityEngine.Debug.Log("facebook can't init");
                    return;
                }
                UnityEngine.Debug.Log("facebook init");
            });
        }

        private void FinishPreloadService()
        {
            if (_userService != null)
            {
                _userService.GameStarted();

                // Session counts pad to three digits, so 7 becomes session_007 and 1234 stays
                // session_1234; total game time is truncated, so 95.8 is sent as 95.
                string eventName = string.Format("session_{0:000}", _userService.SessionCount);
                string param = string.Format("{0}", (long)_userService.TotalGameTime);
                _trackEventService.TrackEvent(eventName, param);
            }

            GameLogicController.Instance.StartGame();
        }

        // Sql service
        private void RegisterDatabase(System.Action<bool> cb)
        {
            _sqliteDatabaseService = new TMTSQLiteDatabaseService();

            // Held in a field so it fires on the first Connected only; later Connected events
            // still upgrade and save the version but do not restart the preload.
            _firstTimeCB = cb;

            _sqliteDatabaseService.Connected += () =>
            {
                var currentAppVersion = Common.GetAppVersion();
                var versions = ApplicationDetails.GetApplicationVersion(currentAppVersion);
                // Reads the version saved on the last run before overwriting it with the current
                // one, so GetApplicationVersion sees the old value.
                _sqliteDatabaseService.Upgrade(versions);
                Common.SaveAppVersion(GameApplicationDetails.CurrentDetails.ApplicationVersion);

                if (_firstTimeCB != null)
                {
                    _firstTimeCB(true);
                    _firstTimeCB = null;
                }
            };

            _sqliteDatabaseService.Init("user.gamedata", "app.gamedata");
        }

        //Override lifecycyle
        public void OnApplicationQuit()
        {
            Common.SavePrefs();

            if (_userService != null)
            {
                _userService.UpdateSignOut(true);
                _userService.CommitSave();
            }

            // Runs after the user save above, so that save reaches the database before it is
            // committed and closed.
            if (_sqliteDatabaseService != null)
            {
                _sqliteDatabaseService.Commit();
                _sqliteDatabaseService.Disconnect();
            }
        }

        public void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                // Saves on pause because a paused app may be closed without OnApplicationQuit
                // running.
                Common.SavePrefs();

                if (_userService != null)
                {
                    _userService.UpdateSignOut(true);
                    _userService.CommitSave();
                }
            }
            else
            {
                // Resuming asks GameLogicController to resume its updates; the save path above
                // runs only when pausing.
                GameLogicController.Instance.ResumeUpdate(true);
            }

            if (_trackEventService != null)
            {
                _trackEventService.OnPause(pause);
            }
        }

        /// <summary>
        /// Holds RegisterDatabase's callback until the first Connected event, then is set to null.
        /// </summary>
        private System.Action<bool> _firstTimeCB;

        /// <summary>
        /// Set on the first Escape press and cleared on release, so one press triggers
        /// BackBtnClicked once.
        /// </summary>
        private bool _isKeyDown;

        public void Update()
        {
            if (_viewManager != null)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    if (!_isKeyDown)
                    {
                        _viewManager.BackBtnClicked();
                        _isKeyDown = true;
                    }
                }
                else if (Input.GetKeyUp(KeyCode.Escape))
                {
                    _isKeyDown = false;
                }
            }

            if (_userService != null)
            {
                // Unscaled time, so game time keeps counting when Time.timeScale is changed.
                _userService.GameTimeIncrease(Time.unscaledDeltaTime);
            }
        }
    }
}
