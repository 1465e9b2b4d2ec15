/*
 * Runs the main-screen HUD, which shows currencies, the trend, the artifact count, request icons,
 * the home bar and the top-right buttons. Init pulls every controller and service from
 * GameLogicController.Instance, registers the notify icons and starts a looping attention
 * animation, so it must run before OnEnterView uses those properties. OnEnterView subscribes to
 * property changes on those controllers and calls each handler once so the display matches current
 * state. It then shows at most one of three things: the What's New popup, a queued caretaker
 * reward, or the thief cutscene. Request icons live in an ordered list whose order matches their
 * sibling order under RequestArea; they are pooled through CacheManager and reused. OnLeaveView
 * drops the subscriptions and hides tap UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melsatra;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LORVAFEN.UI;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.Service;

namespace LORVAFEN.Views
{
    public class HUDView : DefaultView
    {
        /// <summary>
        /// Pool key shared by OnRequestAvailable, which takes a cached icon, and OnRequestChanged,
        /// which returns an icon after its despawn animation, so icons are reused instead of
        /// re-instantiated.
        /// </summary>
        const string RequestCellCacheKey = "request_cell";

        public HUDRequestIcon HUDRequestIconPrefab;

        public UISwipeView UISwipeView;
        public UITapView UITapView;
        public HUDElementWithEffectView CoinContainer;
        public HUDElementView GemContainer;
        public TicketHUDElementView TicketContainer;
        public HUDElementView VisitorMeterContainer;
        public HUDTrendIcon TrendContainer;
        public Transform RequestArea;
        public HomeBar HomeBar;
        public Text TextTotalArtifact;
        public ChallengeNotifyIconSpace ChallengeNotifyIconSpace;
        public ChallengeNotifyIcon ChallengeNotifyIcon;
        public GameObject BtnFB;
        public Button BtnIncomeBonusVideo;
        public UISpriteAnimation IncomeBonusVideoAnimation;

        public HUDStarterPackIcon HUDStarterPackIcon;
        public RectTransform TopRightButtonAreaRoot;

        public TutorialTooltip TutorialTooltipBuyRequest;
        public Transform TapEffectLayer;

        private List<HUDRequestIcon> _requestIconList;
        /// <summary>
        /// Created lazily so no caller sees null. Icons with a non-zero QuestLineId come first,
        /// then those with QuestLineId 0, and each icon's sibling index under RequestArea is set to
        /// match its list position.
        /// </summary>
        private List<HUDRequestIcon> RequestIconList
        {
            get
            {
                if (_requestIconList == null)
                {
                    _requestIconList = new List<HUDRequestIcon>();
                }
                return _requestIconList;
            }
        }
        /// <summary>
        /// True until the end of the first OnEnterView. It decides whether request icons are built
        /// from the controller or only refreshed, allows the What's New popup, and keeps the trend
        /// sound silent during the first entry's initial sync.
        /// </summary>
        private bool _isFirstEntry = true;
        /// <summary>
        /// Cleared once the rate popup has been offered, so it shows at most once per Init.
        /// </summary>
        private bool _shouldShowRating = false;
        /// <summary>
        /// Number of owned artifacts needed before the rate popup appears; Init recomputes it from
        /// the stored rate count.
        /// </summary>
        private int _showRatingOwnedArtifact = 5;
        /// <summary>
        /// Kept so PlaySyncedNotifyIconAnimation can kill a running loop before it builds a new
        /// one.
        /// </summary>
        private DG.Tweening.Sequence _requestIconShakeSeq;
        private bool _isShowedWhatsNewPanel = false;

        private IUserDataService UserDataService { get; set; }
        private IRequestController RequestController { get; set; }
        private INotificationController NotificationController { get; set; }
        private ITrendController TrendController { get; set; }
        private IThiefController ThiefController { get; set; }
        private ICaretakerController CaretakerController { get; set; }
        private ITicketController TicketController { get; set; }
        private ITutorialController TutorialController { get; set; }
        private ITapUIController TapUIController { get; set; }
        private IArtifactController ArtifactController { get; set; }
        private IChallengeController ChallengeController { get; set; }
        private IMapController MapController { get; set; }
        private ISwipeController SwipeController { get; set; }
        private IStatService StatService { get; set; }
        private IGeneralConfigService GeneralConfigService { get; set; }
        private IIncomeBonusVideoController IncomeBonusVideoController { get; set; }
        private IIapController IapController { get; set; }

        /// <summary>
        /// Last coin value seen by OnCoinChanged, used to tell a gain, which animates, from a loss
        /// or no change, which does not.
        /// </summary>
        long _lastUserCoin;

        /// <summary>
        /// Caches the controllers first because every later step and every handler reads them
        /// through these properties.
        /// </summary>
        public override void Init()
        {
            base.Init();

            UserDataService = GameLogicController.Instance.UserDataService;
            RequestController = GameLogicController.Instance.RequestController;
            NotificationController = GameLogicController.Instance.NotificationController;
            TrendController = GameLogicController.Instance.TrendController;
            ThiefController = GameLogicController.Instance.ThiefController;
            CaretakerController = GameLogicController.Instance.CaretakerController;
            TutorialController = GameLogicController.Instance.TutorialController;
            TapUIController = GameLogicController.Instance.TapUIController;
            ArtifactController = GameLogicController.Instance.ArtifactController;
            ChallengeController = GameLogicController.Instance.ChallengeController;
            MapController = GameLogicController.Instance.MapController;
            SwipeController = GameLogicController.Instance.SwipeController;
            StatService = GameLogicController.Instance.StatService;
            GeneralConfigService = GameLogicController.Instance.GeneralConfigService;
            IncomeBonusVideoController = GameLogicController.Instance.IncomeBonusVideoController;
            IapController = GameLogicController.Instance.IapController;
            TicketController = GameLogicController.Instance.TicketController;

            // Only the Artifact, Caretaker and Auction tabs get a notification badge; the other
            // tab types are skipped.
            foreach (var tab in HomeBar.TabArray)
            {
                switch (tab.TabType)
                {
                    case HomeBar.TabType.Artifact:
                        NotificationController.RegisterNotificationImage(NotifyContentType.Artifact, tab.NotifyIcon);
                        break;
                    case HomeBar.TabType.Caretaker:
                        NotificationController.RegisterNotificationImage(NotifyContentType.Caretaker, tab.NotifyIcon);
                        break;
                    case HomeBar.TabType.Auction:
                        NotificationController.RegisterNotificationImage(NotifyContentType.Auction, tab.NotifyIcon);
                        break;
                    default:
                        break;
                }
            }
            // Both challenge icons are registered under the same content type, so one challenge
            // notification drives both.
            NotificationController.RegisterNotificationImage(NotifyContentType.Challenge, ChallengeNotifyIconSpace);
            NotificationController.RegisterNotificationImage(NotifyContentType.Challenge, ChallengeNotifyIcon);

            UISwipeView.Init(GameLogicController.Instance.SwipeController);
            HomeBar.Init(OnTabClicked);
            HUDStarterPackIcon.Init(GameLogicController.Instance.CharacterController);

            // Starts the endless shake and bulge loop once here, not on each entry, so it keeps
            // running across view changes.
            PlaySyncedNotifyIconAnimation();

            CoinContainer.ResetEffect();

            // Players who already gave five stars never get the popup. Otherwise each earlier
            // rating raises the bar by 3: with a rate count of 2 the threshold is 5 + 3 * 2 = 11
            // owned artifacts.
            _shouldShowRating = !Common.PlayerRatedFiveStar();
            if (_shouldShowRating)
            {
                _showRatingOwnedArtifact = 5 + 3 * Common.GetRateCount();
            }
        }

        public override void OnEnterView(Dictionary<string, object> param = null)
        {
            base.OnEnterView(param);
            // Clears any earlier subscriptions before adding new ones, so entering the view again
            // does not double every handler call.
            ClearDisposables();

            AddDisposable(PropertyWeakSubscription.Subscribe<IUserDataService, long>(UserDataService, () => UserDataService.UserCoin, OnCoinChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<IUserDataService, long>(UserDataService, () => UserDataService.UserGem, OnGemChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<IUserDataService, long>(UserDataService, () => UserDataService.UserTicket, OnTicketChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<ITrendController, bool>(TrendController, () => TrendController.TriggerTrendChanged, OnTrendChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<IThiefController, IUserThief>(ThiefController, () => ThiefController.TriggerThiefStart, OnTriggerThiefStart));
            AddDisposable(PropertyWeakSubscription.Subscribe<IRequestController, IUserRequest>(RequestController, () => RequestController.TriggerRequestAvailable, OnRequestAvailable));
            AddDisposable(PropertyWeakSubscription.Subscribe<IRequestController, IUserRequest>(RequestController, () => RequestController.TriggerRequestChanged, OnRequestChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<ITutorialController, bool>(TutorialController, () => TutorialController.TriggerTutorialChanged, OnTutorialStateChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<IArtifactController, IUserArtifact>(ArtifactController, () => ArtifactController.TriggerGainArtifact, OnGainArtifact));
            AddDisposable(PropertyWeakSubscription.Subscribe<ITapUIController, bool>(TapUIController, () => TapUIController.TriggerConstructionClicked, OnMapConstructionClicked));
            AddDisposable(PropertyWeakSubscription.Subscribe<IRequestController, RequestRewardCaretaker>(RequestController, () => RequestController.TriggerRequestRewardCaretaker, OnRequestUnlockCaretaker));
            AddDisposable(PropertyWeakSubscription.Subscribe<IIncomeBonusVideoController, bool>(IncomeBonusVideoController, () => IncomeBonusVideoController.TriggerIncomeBuffChanged, OnIncomeBonusVideoBuffStateChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<IIapController, IStarterPack>(IapController, () => IapController.CurrentStarterPack, OnStarterPackChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<IMapController, Decoration>(MapController, () => MapController.TriggerLoadInterior, OnInteriorChanged));

            // Seeding the last coin value first makes the following OnCoinChanged see no change,
            // so entering the view shows the balance without playing the gain animation.
            _lastUserCoin = UserDataService.UserCoin;
            // Each handler is called once here so the HUD shows current values at once instead of
            // waiting for the next change notification.
            OnCoinChanged();
            OnGemChanged();
            OnTicketChanged();
            OnVisitorMeterChanged();
            OnTutorialStateChanged();
            OnGainArtifact();
            OnFBLoginChange();
            OnIncomeBonusVideoBuffStateChanged();
            OnStarterPackChanged();
            OnInteriorChanged();
            OnTrendChanged();

            // update selection status
            HomeBar.SelectTab(HomeBar.TabType.None);

            // register hud for effect play
            ViewManager.EffectManager.SetHud(CoinContainer, GemContainer.ImageIcon, TicketContainer.ImageIcon);
            // The effect manager gets the coin container, the gem and ticket icons and the tap
            // layer, presumably as places for its effects to run.
            ViewManager.EffectManager.SetHUDTapEffectLayer(TapEffectLayer);

            // init swipe
            UISwipeView.ResetDrag();

            // enable ui tap
            TapUIController.SetVisibility(true);

            SoundManager.PlayMainThemeMusic();

            // On the first entry, icons are created for every request that is Available or
            // Accepted. On later entries the existing icons are kept and only their state icon is
            // refreshed.
            if (_isFirstEntry)
            {
                // get all activated request
                var activatedRequestList = RequestController.GetUserRequestList().Where(x => x.State == RequestState.Available || x.State == RequestState.Accepted);
                foreach (var userRequest in activatedRequestList)
                {
                    OnRequestAvailable(userRequest);
                }
            }
            else
            {
                foreach (var requestCell in RequestIconList)
                {
                    requestCell.UpdateStateIcon();
                }
                // The rate check runs only on re-entry, never the first time. A Yes answer records
                // 5 and opens the store page; any other answer records 1 and shows a thank-you
                // popup.
                if (_shouldShowRating && ArtifactController.GetUserOwnedArtifactCount() >= _showRatingOwnedArtifact)
                {
                    _shouldShowRating = false;
                    ViewManager.ShowRateUsPopup(ans =>
                    {
                        Common.RateDone(ans == Popup.CallBackIndex.Yes ? 5 : 1);
                        if (ans == Popup.CallBackIndex.Yes)
                        {
                            Common.GoToStorePage();
                        }
                        else
                        {
                            ViewManager.ShowThanksForRatePopup(_ => { });
                        }
                    });
                }
            }

            // Challenges start only after the challenge tutorial step is finished, and the check
            // repeats on every entry.
            if (TutorialController.IsTutorialFinished(TutorialFlag.Challenge))
            {
                ChallengeController.InitChallenge();
            }

            // Only one of these three branches runs per entry. What's New wins on the first entry
            // after the tutorial ends; otherwise one queued caretaker reward is shown; otherwise a
            // pending thief cutscene may play.
            if (!_isShowedWhatsNewPanel && _isFirstEntry && TutorialController.IsTutorialFinished(TutorialFlag.EndTutorial))
            {
                _isShowedWhatsNewPanel = true;
                ViewManager.ShowWhatsNewPopup();
            }
            else if (RequestRewardCaretakerQueue != null && RequestRewardCaretakerQueue.Count > 0)
            {
                // The queue is first-in first-out and only one reward is shown per entry, so
                // further rewards wait for later entries into the view.
                var rewardUserCaretaker = RequestRewardCaretakerQueue[0];
                RequestRewardCaretakerQueue.RemoveAt(0);
                Action<Popup.CallBackIndex> showGachaResult = _ =>
                {
                    var userCaretaker = CaretakerController.GetUserCaretaker(rewardUserCaretaker.RewardCaretakerId);
                    ViewManager.GoToGachaResultPopup(new GachaItem()
                    {
                        CaretakerId = userCaretaker.CaretakerId,
                        Rarity = userCaretaker.Rarity
                    }, _2 => { });
                };
                // A reward with a dialogue plays that dialogue first and shows the gacha result
                // from its close callback; without one, the result shows at once.
                if (rewardUserCaretaker.DialogueId > 0)
                {
                    ViewManager.ShowDialoguePopup(rewardUserCaretaker.DialogueId, showGachaResult);
                }
                else
                {
                    showGachaResult.Invoke(Popup.CallBackIndex.None);
                }
            }
            else
            {
                OnTriggerThiefStart();
            }
            // Set last, so the rate check and the trend sound can tell the first pass from later
            // ones.
            _isFirstEntry = false;
        }

        public override void OnLeaveView()
        {
            base.OnLeaveView();
            // Subscriptions are removed while the HUD is hidden; the next OnEnterView
            // re-subscribes and re-syncs every value.
            ClearDisposables();

            TapUIController.SetVisibility(false);
            IncomeBonusVideoAnimation.StopAnimation();
        }

        public void OnFBLoginChange()
        {
            // The Facebook button is always hidden, whether or not the player is logged in.
            BtnFB.gameObject.SetActive(false);
        }

        /// <summary>
        /// Only an increase queues the coin animation. For example, with a last value of 100, a new
        /// value of 150 animates and stores 150, and a later drop to 120 just updates the number.
        /// The displayed number is set on every call.
        /// </summary>
        public void OnCoinChanged()
        {
            if (_lastUserCoin != UserDataService.UserCoin)
            {
                if (UserDataService.UserCoin > _lastUserCoin)
                {
                    CoinContainer.EnqueueAnimation();
                }
                _lastUserCoin = UserDataService.UserCoin;
            }
            CoinContainer.SetNumber(UserDataService.UserCoin);
        }

        public void OnGemChanged()
        {
            GemContainer.SetNumber(UserDataService.UserGem);
        }

        public void OnTicketChanged()
        {
            TicketContainer.SetNumber(UserDataService.UserTicket);
        }

        public void OnVisitorMeterChanged()
        {
            // The visitor meter always shows 0.
            VisitorMeterContainer.SetNumber(0);
        }

        /// <summary>
        /// Updates the trend icon on every call. The change sound plays only after the first entry,
        /// so the first sync does not make noise.
        /// </summary>
        public void OnTrendChanged()
        {
            TrendContainer.SetTrend(TrendController.CurrentTrend);
            if (!_isFirstEntry)
            {
                SoundManager.Play("LORVAFEN_SFX_GENERAL_TrendChange");
            }
        }

        /// <summary>
        /// Plays the thief cutscene once per thief, guarded by IsPlayedAnimation. The defending
        /// guard joins the guard list when its id is positive. The winning guard id is passed only
        /// when the defense succeeded, otherwise 0.
        /// </summary>
        public void OnTriggerThiefStart()
        {
            IUserThief userThief = ThiefController.TriggerThiefStart;
            if (userThief != null && !userThief.IsPlayedAnimation)
            {
                int artifactId = userThief.ArtifactId;
                int characterId = userThief.CharacterId;
                List<int> guardIdList = new List<int>();
                if (userThief.DefendGuardId > 0)
                {
                    guardIdList.Add(userThief.DefendGuardId);
                }

                ViewManager.GoToThiefCutsceneView(ScriptSlide.ThiefScriptId, artifactId, characterId, guardIdList, userThief.IsDefendSuccess ? userThief.DefendGuardId : 0, true);

                // After the cutscene starts, a successful defense recovers the artifact through
                // the controller. A failed one only marks the animation as seen, so the same thief
                // does not trigger the cutscene again.
                if (userThief.IsDefendSuccess)
                {
                    ThiefController.OnRetrieveArtifactSuccess(userThief.ArtifactId);
                }
                else
                {
                    ThiefController.MarkThiefAnimationSeen(userThief.CharacterId);
                }
            }
        }

        /// <summary>
        /// Until the final tutorial flag is set, the home bar is locked and the whole top-right
        /// button area is hidden.
        /// </summary>
        void OnTutorialStateChanged()
        {
            bool isTutorialFinished = TutorialController.IsTutorialFinished(TutorialFlag.EndTutorial);
            HomeBar.SetLocked(!isTutorialFinished);
            TopRightButtonAreaRoot.gameObject.SetActive(isTutorialFinished);
        }

        void OnGainArtifact()
        {
            TextTotalArtifact.text = $"{ArtifactController.GetUserOwnedArtifactCount()}";
        }

        /// <summary>
        /// Overload used by the subscription; it reads the request that was just triggered from the
        /// controller.
        /// </summary>
        private void OnRequestAvailable()
        {
            OnRequestAvailable(RequestController.TriggerRequestAvailable);
        }

        /// <summary>
        /// Reuses an icon already bound to this request, unless that icon is still animating, for
        /// example despawning. Otherwise it takes an icon from the pool or instantiates the prefab
        /// under RequestArea.
        /// </summary>
        private void OnRequestAvailable(IUserRequest userRequest)
        {
            if (userRequest != null)
            {
                var requestCell = RequestIconList.Where(x => x.UserRequest == userRequest && !x.IsPlayingAnimation()).FirstOrDefault();
                if (requestCell == null)
                {
                    var cacheObject = CacheManager.GetGameObject(RequestCellCacheKey);
                    if (cacheObject == null)
                    {
                        cacheObject = GameObject.Instantiate(HUDRequestIconPrefab.gameObject, RequestArea);
                        requestCell = cacheObject.GetComponent<HUDRequestIcon>();

                        // Init runs only on freshly instantiated icons; pooled icons keep the
                        // setup they got when first created.
                        requestCell.Init(GameLogicController.Instance.CharacterController, RequestController.CanCompleteRequest);
                    }
                    else
                    {
                        requestCell = cacheObject.GetComponent<HUDRequestIcon>();
                    }
                    cacheObject.transform.SetParent(RequestArea);
                }

                requestCell.SetData(userRequest, OnAvailableRequestClicked);
                // Removing before inserting makes a reused icon move to its new position instead
                // of appearing twice in the list.
                RequestIconList.Remove(requestCell);

                // Requests with QuestLineId 0 go to the end. Others go just before the first
                // QuestLineId 0 icon, or at index 0 if there is none. For example, [q3, q0, q0]
                // plus q5 gives index 1, so [q3, q5, q0, q0]; [q3, q4] plus q5 gives index 0.
                int insertIndex = 0;
                if (userRequest.QuestLineId == 0)
                {
                    insertIndex = RequestIconList.Count;
                }
                else
                {
                    for (int i = 0; i < RequestIconList.Count; i++)
                    {
                        if (RequestIconList[i].UserRequest.QuestLineId == 0)
                        {
                            insertIndex = i;
                            break;
                        }
                    }
                }
                RequestIconList.Insert(insertIndex, requestCell);
                // The sibling index mirrors the list index, so the on-screen order follows the
                // list order.
                requestCell.transform.SetSiblingIndex(insertIndex);
                requestCell.PlaySpawnAnimation();

                // tutorial tooltip
                if (!TutorialController.IsTutorialFinished(TutorialFlag.EndTutorial) && RequestIconList.Count > 0)
                {
                    requestCell = RequestIconList[0];
                    if (requestCell != null)
                    {
                        TutorialTooltipBuyRequest.BtnTarget = requestCell.BtnArea;
                        TutorialTooltipBuyRequest.transform.SetParent(requestCell.BtnArea.transform);
                        TutorialTooltipBuyRequest.transform.localPosition = new Vector3(100, 0, 0);
                        TutorialTooltipBuyRequest.Register();
                    }
                    else
                    {
                        Debug.LogError($"Request Icon not found: {RequestController.GetUserRequestList().Count(x => x.State == RequestState.Available)}");
                    }
                }
            }

            // This sits outside the null check, so the alert sound plays on every call.
            SoundManager.Play("LORVAFEN_SFX_GENERAL_RequestAlert");
        }

        /// <summary>
        /// A Finished or None request loses its icon from the list at once, so later lookups cannot
        /// find it. The icon returns to the pool only when its despawn animation completes.
        /// </summary>
        public void OnRequestChanged()
        {
            if (RequestController.TriggerRequestChanged != null)
            {
                var userRequest = RequestController.TriggerRequestChanged;

                var requestCell = RequestIconList.Where(x => x.UserRequest == userRequest).FirstOrDefault();
                if (requestCell != null)
                {
                    requestCell.UpdateStateIcon();

                    if (userRequest.State == RequestState.Finished ||
                        userRequest.State == RequestState.None)
                    {
                        RequestIconList.Remove(requestCell);
                        requestCell.PlayDespawnAnimation(() =>
                        {
                            CacheManager.CacheGameObject(RequestCellCacheKey, requestCell.gameObject);
                        });
                    }
                }
                else
                {
                    Debug.LogError("request changed but not found icon");
                }
            }
        }

        /// <summary>
        /// Filled by OnRequestUnlockCaretaker while the HUD may not be showing, and drained one
        /// entry per OnEnterView.
        /// </summary>
        private List<RequestRewardCaretaker> RequestRewardCaretakerQueue { get; set; }
        public void OnRequestUnlockCaretaker()
        {
            var requestRewardCaretaker = RequestController.TriggerRequestRewardCaretaker;
            // A null trigger is ignored. Duplicates are not filtered, so the same reward pushed
            // twice is shown twice.
            if (requestRewardCaretaker != null)
            {
                if (RequestRewardCaretakerQueue == null)
                {
                    RequestRewardCaretakerQueue = new List<RequestRewardCaretaker>();
                }
                RequestRewardCaretakerQueue.Add(requestRewardCaretaker);
            }
        }

        public void OnIncomeBonusVideoBuffStateChanged()
        {
            // The video button animation loops for as long as the income buff is active;
            // OnLeaveView also stops it.
            if (IncomeBonusVideoController.HasIncomeBuff)
            {
                IncomeBonusVideoAnimation.PlayAnimation();
            }
            else
            {
                IncomeBonusVideoAnimation.StopAnimation();
            }
        }

        void OnStarterPackChanged()
        {
            // The starter pack icon stays empty until the tutorial ends. The layout rebuild makes
            // the top-right area resize in the same frame the icon changes.
            if (TutorialController.IsTutorialFinished(TutorialFlag.EndTutorial))
            {
                HUDStarterPackIcon.SetStarterPack(IapController.CurrentStarterPack);
                LayoutRebuilder.ForceRebuildLayoutImmediate(TopRightButtonAreaRoot);
            }
            else
            {
                HUDStarterPackIcon.SetStarterPack(null);
            }
        }

        void OnInteriorChanged()
        {
            var interior = MapController.TriggerLoadInterior;
            // Changes the music only when the loaded interior has its own theme; a null interior
            // or theme keeps the current music.
            if (interior != null && interior.ThemeMusic != null)
            {
                SoundManager.SetMainThemeMusic(interior.ThemeMusic);
            }
        }

        public void OnTabClicked(HomeBar.TabType tabType)
        {
            // Tab taps are ignored while a swipe is in progress, so a drag across the bar does not
            // open views.
            if (UISwipeView.IsSwiping)
            {
                return;
            }
            switch (tabType)
            {
                case HomeBar.TabType.Upgrade:
                    ViewManager.GoToMuseumUpgradeView();
                    break;
                case HomeBar.TabType.Caretaker:
                    ViewManager.GoToCaretakerCollectionView();
                    break;
                case HomeBar.TabType.Artifact:
                    {
                        // The museum block index is one more than the swipe index; for example,
                        // swipe index 0 opens block 1's exhibit.
                        int targetMuseumIndex = SwipeController.CurrentIndex + 1;
                        var userMuseumBlock = MapController.GetUserMuseumBlock(targetMuseumIndex);
                        ViewManager.GoToMuseumManageView(userMuseumBlock.ExhibitIndex);
                    }
                    break;
                case HomeBar.TabType.Decoration:
                    ViewManager.GoToDecorationView(true);
                    break;
                case HomeBar.TabType.Auction:
                    ViewManager.GoToAuctionEntryView();
                    break;
                case HomeBar.TabType.Gacha:
                    ViewManager.GoToGachaView();
                    break;
                case HomeBar.TabType.Store:
                    ViewManager.GoToIapStoreView();
                    break;
            }
        }

        public void OnSettingClicked()
        {
            ViewManager.GoToSettingView();
        }

        public void OnChallengeClicked()
        {
            ViewManager.GoToChallengeView(ChallengeController.ActiveChallengeId);
        }

        public void OnRequestPanelClicked()
        {
            ViewManager.GoToRequestPanelView();
        }

        /// <summary>
        /// Available requests open the pay-loan view or the general request view. Accepted requests
        /// open a result view if they can be completed, otherwise the progress view. Any other
        /// state does nothing.
        /// </summary>
        public void OnAvailableRequestClicked(int requestId)
        {
            var userRequest = RequestController.GetUserRequest(requestId);
            if (userRequest.State == RequestState.Available)
            {
                switch (userRequest.RequestType)
                {
                    case RequestType.PayLoan:
                        ViewManager.GoToRequestPayLoanView(requestId);
                        break;
                    default:
                        ViewManager.GoToRequestView(requestId);
                        break;
                }

                // Analytic ---
                if (userRequest.QuestLineId == Request.MainQuestLineId)
                {
                    // The id is zero-padded to three digits, so request 7 gives
                    // "funnel_b_mainrequest_007_tapicon"; only main quest-line requests are
                    // tracked.
                    var eventName = $"funnel_b_mainrequest_{requestId:000}_tapicon";
                    StatService.TrackEventWithSession(eventName);
                }
                // Analytic ---
            }
            else if (userRequest.State == RequestState.Accepted)
            {
                if (RequestController.CanCompleteRequest(userRequest))
                {
                    switch (userRequest.RequestType)
                    {
                        case RequestType.PayLoan:
                            ViewManager.GoToRequestPayLoanResultView(userRequest.RequestId);
                            break;
                        default:
                            ViewManager.GoToRequestResultView(userRequest);
                            break;
                    }
                }
                else
                {
                    switch (userRequest.RequestType)
                    {
                        default:
                            ViewManager.GoToRequestProgressView(userRequest);
                            break;
                    }
                }
            }
        }

        public void OnTicketContainerClicked()
        {
            // The remaining time is cut to a whole number before formatting, and the timer text is
            // set before the click handler runs.
            TicketContainer.SetTimerText(((int)TicketController.TicketRemainTime).TimerText());
            TicketContainer.OnClicked();
        }

        void OnMapConstructionClicked()
        {
            ViewManager.GoToMuseumUpgradeView();
        }

        // fb login start
        public void OnBtnFBClick()
        {
            // The gem reward is given only once, guarded by a flag in StatService. The amount
            // comes from the general config, and the reward view opens afterward.
            ViewManager.GoToFacebookLoginView(success =>
            {
                if (success)
                {
                    OnFBLoginChange();
                    if (success && !StatService.HasGainFBLoginGem())
                    {
                        StatService.SetFBLoginGem();
                        UserDataService.GainCurrency(Currency.Gem, GeneralConfigService.FacebookLoginReward);
                        ViewManager.GoToFacebookRewardView();
                    }
                }
            });
        }

        public void OnBtnFBInviteClick()
        {
            ViewManager.ShowFacebookInvitePopup();
        }
        // fb login end

        public void OnBtnIncomeBonusVideoClick()
        {
            ViewManager.ShowIncomeBonusVideoPopup();
        }

        public void OnStarterPackClicked()
        {
            if (IapController.CurrentStarterPack != null)
            {
                ViewManager.ShowStarterPackPopup(IapController.CurrentStarterPack.IapStoreId);
            }
        }

        /// <summary>
        /// Each cycle waits 36 frames, shakes request icons that are new or completable, waits 24
        /// frames, then bulges the notification icons, those same request icons and the challenge
        /// icon, and waits 18 more frames. That makes 78 frames per cycle, so every icon moves in
        /// step.
        /// </summary>
        public void PlaySyncedNotifyIconAnimation()
        {
            if (_requestIconShakeSeq != null && _requestIconShakeSeq.IsPlaying())
            {
                _requestIconShakeSeq.Kill();
            }
            _requestIconShakeSeq = DG.Tweening.DOTween.Sequence();
            _requestIconShakeSeq.AppendInterval(LORVAFENEffect.FrameToSec(36));
            _requestIconShakeSeq.AppendCallback(() =>
            {
                // The list is read at callback time, so icons added or removed later are picked up
                // on the next cycle.
                foreach (var requestCell in RequestIconList)
                {
                    if (requestCell.IsNewOrComplete())
                    {
                        requestCell.PlayShakeAnimation();
                    }
                }
            });
            _requestIconShakeSeq.AppendInterval(LORVAFENEffect.FrameToSec(24));
            _requestIconShakeSeq.AppendCallback(() =>
            {
                NotificationController.PlayBulgeAnimations();
                foreach (var requestCell in RequestIconList)
                {
                    if (requestCell.IsNewOrComplete())
                    {
                        requestCell.PlayBulgeAnimation();
                    }
                }
                ChallengeNotifyIcon.PlayBulgeAnimation();
            });
            _requestIconShakeSeq.AppendInterval(LORVAFENEffect.FrameToSec(18));
            // A loop count of -1 repeats the sequence forever, restarting from the first wait each
            // time.
            _requestIconShakeSeq.SetLoops(-1, LoopType.Restart);
            _requestIconShakeSeq.Play();
        }
    }
}
