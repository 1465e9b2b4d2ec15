using System;
using System.Collections.Generic;
using System.Linq;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using LORVAFEN.Views;
using static LORVAFEN.Views.Popup;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Owns every screen. One current full-screen view sits in the panel layer, the HUDs sit in the
/// back layer, and popups are stacked in the front layer. Views are built from prefabs on first use
/// and cached per state; while not shown they are parked under the cache container rather than
/// destroyed.
/// </summary>
public class ViewManager : MonoBehaviour, IViewManager {

    #region Enum/Class p
    /// <summary>
    /// A state is usable only if ViewPrefabArr has an entry for it. GetView returns null for any
    /// state without a prefab, and for None.
    /// </summary>
    public enum ViewState
    {
        None = 0,
        Loading,
        HUD,
        MuseumUpgrade,
        Artifact,
        ArtifactSwap,
        ArtifactInfo,
        ArtifactCollection,
        Decoration,
        DecorationSwap,
        DecorationInfo,
        DecorationCollection,
        AuctionHUD,
        AuctionLoading,
        AuctionResult,
        AuctionEvent,
        AuctionEventResult,
        NotEnoughCurrencyPopup,
        AuctionEntry,
        AuctionPool,
        Caretaker,
        CaretakerCollection,
        CaretakerInfo,
        CaretakerSwap,
        Request,
        RequestProgress,
        RequestResult,
        RequestPanel,
        Gacha,
        GachaResultPopup,
        RequestPayLoan,
        RequestPayLoanResult,
        RequestTapVisitor,
        RequestTapVisitorProgress,
        ThiefCutcene,
        IapStore,
        DialoguePopup,
        TutorialTooltipPopup,
        SelectCharacter,
        ScrollTooltipView,
        MassGainCoinPopup,
        GainItemPopup,
        ConfirmPopup,
        PanMuseumPopup,
        TransitionPopup,
        MuseumOnFirePopup,
        Setting,
        InputPopup,
        Challenge,
        ChallengeInvite,
        ArtifactFakePopup,
        TutorialAuctionTooltipPopup,
        CaretakerUpgradeResultPopup,
        GachaDuplicateResultPopup,
        AlertPopup,
        FacebookLogin,
        FacebookReward,
        ArtifactPhotoPopup,
        TutorialAuctionPreviewArtTooltipPopup,
        MuseumManageView,
        GachaDuplicateMaxResultPopup,
        LanguagePopup,
        TestThiefInputPopup,
        IncomeBonusVideoPopup,
        StarterPackPopup,
        WhatsNewPopup,
        FacebookInvitePopup,
        MailBoxPopup,
        MoreGamesPopup,
        PatchNotesPopup,
        RateUsPopup,
        ThanksForRatePopup
    }

    /// <summary>
    /// Inspector entry. State is the lookup key and must be unique, because Init uses
    /// Dictionary.Add, which throws on a duplicate. Name is not read here.
    /// </summary>
    [Serializable]
    public class ViewPrefab
    {
        public string Name;
        public ViewState State;
        public GameObject Prefab;
    }

    #endregion

    #region Layer Containers
    /// <summary>
    /// A view's parent decides where it shows: back layer for HUDs, panel layer for the current
    /// view, front layer for popups and transition effects, and the cache container for anything
    /// alive but not shown.
    /// </summary>
    public GameObject PanelCacheContainer;
    public GameObject BackLayerContainer;
    public GameObject PanelLayerContainer;
    public GameObject FrontLayerContainer;
    public GameObject WaitAnimationFinishContainer;
    #endregion

    #region Atlas
    [Header("Sprite")]
    public SpriteAtlas UIAtlas;
    public SpriteAtlas MapAtlas;
    public SpriteAtlas IconAtlas;
    public SpriteAtlas AuctionAtlas;
    #endregion

    #region ViewPrefab
    [Header("View")]
    public ViewPrefab[] ViewPrefabArr;
    #endregion

    #region Source
    public SoundManager SoundManagerSource;
    public CacheManager CacheManagerSource;
    public EffectManager EffectManagerSource;
    public Camera MapCameraSource;
    public Canvas UICanvasSource;
    public UIConfig UIConfigSource;
    public GameObject EnterAuctionEffectPrefab;
    public GameObject LeaveAuctionEffectPrefab;
    public GameObject ImageBlock;

    #endregion


    #region Private p


    /// <summary>
    /// Only views opened through ChangeView are tracked here. HUDs and popups never become the
    /// current view.
    /// </summary>
    private DefaultView _currentView = null;
    private Dictionary<ViewState, GameObject> _viewPrefabDictionary;
    private Dictionary<ViewState, DefaultView> _viewDictionary;
    private Stack<DefaultView> _popupStack;

    #endregion

    private UIAnimationClip _enterAuctionAnimationClip;
    private UIAnimationClip _leaveAuctionAnimationClip;

    #region Delegate Function
    public ISoundManager SoundManager { get { return SoundManagerSource; } }
    public ICacheManager CacheManager { get { return CacheManagerSource; } }
    public IEffectManager EffectManager { get { return EffectManagerSource; } }

    public Camera MapCamera { get { return MapCameraSource; } }
    public Canvas UICanvas { get { return UICanvasSource; } }
    public UIConfig UIConfig { get { return UIConfigSource; } }
    public GameObject WaitFinishContainer { get { return WaitAnimationFinishContainer; } }
    #endregion

    #region Getter/Setter P
    /// <summary>
    /// Created lazily so that lookups also work before Init has run.
    /// </summary>
    private Dictionary<ViewState, GameObject> ViewPrefabDictionary
    {
        get
        {
            if (_viewPrefabDictionary == null)
                _viewPrefabDictionary = new Dictionary<ViewState, GameObject>();

            return _viewPrefabDictionary;
        }
    }

    private Dictionary<ViewState, DefaultView> ViewDictionary
    {
        get
        {
            if (_viewDictionary == null)
                _viewDictionary = new Dictionary<ViewState, DefaultView>();

            return _viewDictionary;
        }
    }
    #endregion

    #region Unity Monobehavior API
    /// <summary>
    /// Must run before any navigation, because it fills the prefab table. Running it a second time
    /// throws on the first duplicate state.
    /// </summary>
    public void Init()
    {
        var canvasScaler = UICanvas.GetComponent<CanvasScaler>();
        if (UIScaler.NeedCustomScaleTallUI(canvasScaler))
        {
            //HACKY: UIScaler need to use standard ratio for calculation. This logic use to adapt tall ui such as iPhone X and Android with 21:9 display.
            canvasScaler.matchWidthOrHeight = 0f;
        }
        else
        {
            // Standard ratios match height (1). The branch above matches width (0) for tall
            // screens.
            canvasScaler.matchWidthOrHeight = 1f;
        }
        foreach (var prefab in ViewPrefabArr)
            ViewPrefabDictionary.Add(prefab.State, prefab.Prefab);

        SoundManagerSource.Init();
        EffectManagerSource.Init(IconAtlas);

        // The input block overlay always starts hidden.
        EnableUIBlock(false);
    }
    #endregion

    #region Private function

    /// <summary>
    /// Closes the current view, then opens the new one. If the current view reports busy, the whole
    /// change is dropped silently: the new view is not shown and param is discarded.
    /// </summary>
    private void ChangeView(ViewState state, Dictionary<string, object> param = null)
    {
        if (_currentView != null)
        {
            if (_currentView.IsBusy()) return;
            // The view leaves before it is destroyed or moved, so its leave logic still runs while
            // it is in the panel layer.
            _currentView.OnLeaveView();

            if (_currentView.IsDestroyOnLeave)
            {
                // The cached entry keeps the destroyed object. UnityEngine.Object compares equal
                // to null once destroyed, so GetView rebuilds it the next time it is needed.
                Destroy(_currentView.gameObject);
            } else
            {
                // Passing false keeps the view's local layout when it moves between layers.
                _currentView.transform.SetParent(PanelCacheContainer.transform, false);
            }
            _currentView = null;
        }

        // None only closes the current view and leaves nothing in its place.
        if (state == ViewState.None)
            return;

        // Stays null when the state has no prefab, so the next change then has nothing to leave.
        _currentView = GetView(state);

        if (_currentView != null)
        {
            _currentView.transform.SetParent(PanelLayerContainer.transform, false);
            _currentView.OnEnterView(param);
        }
    }

    /// <summary>
    /// Returns the cached view for a state, building it on first use or after it was destroyed. The
    /// prefab root must carry a DefaultView component.
    /// </summary>
    private DefaultView GetView(ViewState state)
    {
        if (state == ViewState.None)
            return null;
        if (!ViewPrefabDictionary.ContainsKey(state))
            return null;

        if (!ViewDictionary.ContainsKey(state) || ViewDictionary[state] == null)
        {
        
            // Created at the scene root with identity rotation and unit scale. Callers then move
            // it into a layer.
            var gameobj = Instantiate(ViewPrefabDictionary[state]);
            gameobj.transform.localRotation = Quaternion.identity;
            gameobj.transform.localScale = Vector3.one;

            var view = gameobj.GetComponent<DefaultView>();
            // The manager is set before Init, so the view's Init can already reach it.
            view.SetViewManager(this);
            view.Init();
            ViewDictionary[state] = view;
        }
        return ViewDictionary[state];
    }

    private bool IsViewExist(ViewState state)
    {
        return ViewDictionary.ContainsKey(state);
    }

    private bool IsViewShowing(ViewState state)
    {
        return IsViewExist(state) &&  GetView(state).gameObject.activeSelf;
    }

    /// <summary>
    /// Detaches the object first because Destroy only takes effect at the end of the frame; this
    /// takes it out of the UI at once. Removing the cache entry makes the next GetView build a
    /// fresh copy.
    /// </summary>
    private void DestroyView(ViewState state)
    {
        if (ViewDictionary.ContainsKey(state))
        {
            var view = ViewDictionary[state];
            view.transform.SetParent(null);
            Destroy(view.gameObject);
            ViewDictionary.Remove(state);
        }
    }
    #endregion

    #region LayerView

    public void ShowLoading()
    {
        ChangeView(ViewState.Loading);
    }

    /// <summary>
    /// Closes the loading view through the normal leave path, destroys it even if it is cached
    /// rather than destroyed on leave, and then asks Unity to unload assets nothing references.
    /// </summary>
    public void FinishLoading()
    {
        ChangeView(ViewState.None);
        DestroyView(ViewState.Loading);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// The topmost popup handles back first. The current view gets it only when no popup is open,
    /// and with neither present nothing happens.
    /// </summary>
    public void BackBtnClicked()
    {
        if (PopupStack.Count > 0)
        {
            PopupStack.Peek().Back();
        } else if (_currentView != null)
        { 
            _currentView.Back();
            return;
        }
    }
    #endregion

    #region Popup
    /// <summary>
    /// Created lazily. RemoveFromPopupLayer replaces the instance, so code must always go through
    /// this property and never hold on to the old stack.
    /// </summary>
    private Stack<DefaultView> PopupStack
    {
        get
        {
            if (_popupStack == null)
            {
                _popupStack = new Stack<DefaultView>();
            }
            return _popupStack;
        }
    }
    /// <summary>
    /// The popup is parented and pushed before OnEnterView, so it is already on top when it enters.
    /// Showing the same cached popup twice pushes it twice.
    /// </summary>
    private void ShowInPopupLayer(DefaultView p)
    {
        p.transform.SetParent(FrontLayerContainer.transform, false);
        PopupStack.Push(p);
    }

    /// <summary>
    /// The popup is parked under the cache container even when it is not on the stack.
    /// </summary>
    private void RemoveFromPopupLayer(DefaultView p)
    {
        p.transform.SetParent(PanelCacheContainer.transform, false);

        if (PopupStack.Contains(p))
        {
            // A stack enumerates from the top and its constructor pushes in the order given, so
            // Reverse keeps the original order. With A, B, C (C on top), removing B enumerates C,
            // A; reversing gives A, C, which leaves C on top. Every copy of p is removed.
            _popupStack = new Stack<DefaultView>(PopupStack.Where(x => x != p).Reverse());
        }
    }

    /// <summary>
    /// The callback runs only after the popup has left and is off the stack, so the callback can
    /// open another popup at once.
    /// </summary>
    private void CloseDefaultPopup(Action cb, DefaultView p)
    {
        p.OnLeaveView();
        RemoveFromPopupLayer(p);

        if (cb != null)
            cb();
    }

    /// <summary>
    /// Popups receive this method under "popup_to_viewmanager" and call it with their answer. cb is
    /// the caller's callback that was passed under "real_call_back_key". It runs after the popup is
    /// off the stack.
    /// </summary>
    public void ClosePopup(CallBackIndex ans, Action<CallBackIndex> cb, Popup p)
    {
        p.OnLeaveView();
        RemoveFromPopupLayer(p);

        if (cb != null)
            cb(ans);
    }
    #endregion


    #region Main view

    /// <summary>
    /// The HUD is created once and placed in the back layer, outside ChangeView, so closing the
    /// current view leaves the HUD in place. The order is: close the full-screen view, show the
    /// main HUD, hide the auction HUD, then swap the maps.
    /// </summary>
    public void GoToGameView()
    {
        if (!_viewDictionary.ContainsKey(ViewState.HUD))
        {
            var view = GetView(ViewState.HUD);
            view.transform.SetParent(BackLayerContainer.transform, false);
        }
        ChangeView(ViewState.None);
        ShowHUD();
        HideAuctionHUD();
        GameLogicController.Instance.MapController.ShowMap();
        GameLogicController.Instance.AuctionController.HideAuctionMap();
    }

    public void GoToMuseumUpgradeView()
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        // The view receives an empty dictionary here rather than the null that ChangeView passes
        // by default.
        ChangeView(ViewState.MuseumUpgrade,param);
    }

    public void GoToArtifactView(int exhibitIndex = 0, bool showAnimation = true)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("exhibit_id", exhibitIndex);
        param.Add("is_play_show_animation", showAnimation);
        ChangeView(ViewState.Artifact, param);
    }

    /// <summary>
    /// This is the pattern all popup helpers share. The cached popup goes on top of the stack, keys
    /// that the popup reads are filled, and OnEnterView runs last. Popups bypass ChangeView, so the
    /// current view stays underneath. The key strings form a contract with each popup and must
    /// match on both sides.
    /// </summary>
    public void ShowArtifactSwapPopup(int block, Action<CallBackIndex> cb)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("block", block);
        Popup p = GetView(ViewState.ArtifactSwap) as Popup;
        ShowInPopupLayer(p);
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        // The popup receives this and passes it back through ClosePopup, together with its answer.
        param["real_call_back_key"] = cb;
        param["show_block"] = true;

        p.OnEnterView(param);
    }

    public void GoToArtifactCollectionView(bool showAnimation = true, bool isResetScroll = true)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("is_play_show_animation", showAnimation);
        param.Add("is_reset_scroll_key", isResetScroll);

        ChangeView(ViewState.ArtifactCollection, param);
    }

    public void GoToArtifactDetailView(int id, Action<CallBackIndex> cb = null)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("artifact_id", id);
        Popup p = GetView(ViewState.ArtifactInfo) as Popup;
        ShowInPopupLayer(p);
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["real_call_back_key"] = cb;
        param["show_block"] = true;

        p.OnEnterView(param);
    }

    public void GoToDecorationView(bool showAnimation = true)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("is_play_show_animation", showAnimation);
        ChangeView(ViewState.Decoration, param);
    }

    public void ShowDecorationSwapPopup(string type, Action<CallBackIndex> cb)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("type", type);
        Popup p = GetView(ViewState.DecorationSwap) as Popup;
        ShowInPopupLayer(p);
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["real_call_back_key"] = cb;
        param["show_block"] = true;

        p.OnEnterView(param);
    }

    public void GoToDecorationCollectionView(bool showAnimation = true, bool isResetScroll = true)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("is_play_show_animation", showAnimation);
        param.Add("is_reset_scroll_key", isResetScroll);

        ChangeView(ViewState.DecorationCollection, param);
    }

    public void GoToDecorationDetailView(int id, Action<CallBackIndex> cb = null)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("decoration_id", id);
        Popup p = GetView(ViewState.DecorationInfo) as Popup;
        ShowInPopupLayer(p);
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["real_call_back_key"] = cb;
        param["show_block"] = true;

        p.OnEnterView(param);
    }

    public void GoToAuctionLoadingView()
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        ChangeView(ViewState.AuctionLoading, param);
    }

    public void GoToAuctionResultView(List<IUserAuctionItem> list)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("RewardList", list);
        ChangeView(ViewState.AuctionResult, param);
    }

    /// <summary>
    /// Show a popup
    /// </summary>
    /// <param name="neededAmount">Additional Money needed to able to buy something.</param>
    public void ShowNotEnoughCurrencyPopup(string currencyType, long neededAmount, string fromTrackEvent, Action<CallBackIndex> cb = null) {
        ShowNotEnoughCurrencyPopup(currencyType, neededAmount, cb, fromTrackEvent);
    }

    /// <summary>
    /// Show a popup
    /// </summary>
    /// <param name="neededAmount">Additional Money needed to able to buy something.</param>
    public void ShowNotEnoughCurrencyPopup(string currencyType, long neededAmount, Action<CallBackIndex> cb = null) {
        ShowNotEnoughCurrencyPopup(currencyType, neededAmount, cb, null);
    }

    private void ShowNotEnoughCurrencyPopup(string type, long neededAmount, Action<CallBackIndex> cb, string fromTrackEvent) {
        Popup p = GetView(ViewState.NotEnoughCurrencyPopup) as Popup;
        ShowInPopupLayer(p);
        var dictionaryParams = new Dictionary<string, object>();
        dictionaryParams.Add("currency_type", type);
        dictionaryParams.Add("needed_amount", neededAmount);
        dictionaryParams["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        dictionaryParams["real_call_back_key"] = cb;
        dictionaryParams["show_block"] = true;
        // The key is added only when a tracking event is given, so the popup sees the key missing
        // rather than empty.
        if (!String.IsNullOrEmpty(fromTrackEvent)) {
            dictionaryParams["from_track_event"] = fromTrackEvent;
        }
        p.OnEnterView(dictionaryParams);
    }
    #endregion //Main view

    public void GoToAuctionHUDView(IUserMapAuction userMapAuction)
    {
        // The auction HUD is created once in the back layer, the same way as the main HUD.
        if (!_viewDictionary.ContainsKey(ViewState.AuctionHUD))
        {
            var view = GetView(ViewState.AuctionHUD);
            view.transform.SetParent(BackLayerContainer.transform, false);
        }
        ChangeView(ViewState.None);
        var auctionHUD = GetView(ViewState.AuctionHUD);
        // The HUD is activated before OnEnterView, so it enters while active. The main HUD and map
        // are hidden only afterwards.
        auctionHUD.gameObject.SetActive(true);
        var param = new Dictionary<string, object>();
        // The "CurrentAuction" key is left out entirely when no auction is passed.
        if (userMapAuction != null)
        {
            param.Add("CurrentAuction", userMapAuction);
        }
        auctionHUD.OnEnterView(param);
        HideHUD();
        GameLogicController.Instance.MapController.HideMap();
        GameLogicController.Instance.AuctionController.ShowAuctionMap();
    }

    #region Currency
    public SpriteAtlas GetUIAtlas()
    {
        return UIAtlas;
    }

    public SpriteAtlas GetMapAtlas()
    {
        return MapAtlas;
    }

    public SpriteAtlas GetIconAtlas()
    {
        return IconAtlas;
    }

    public SpriteAtlas GetAuctionAtlas()
    {
        return AuctionAtlas;
    }

    #endregion


    #region HUD
    public void ShowHUD()
    {
        DefaultView hud = GetView(ViewState.HUD);
        // The HUD is activated and OnEnterView runs on every call, even if it is already shown.
        hud.gameObject.SetActive(true);
        hud.OnEnterView();
    }

    public void HideHUD()
    {
        // Does nothing if the HUD was never created, so hiding never instantiates it. The active
        // check keeps OnLeaveView from running twice on repeated hides.
        if (_viewDictionary.ContainsKey(ViewState.HUD))
        {
            DefaultView hud = GetView(ViewState.HUD);
            if (hud.gameObject.activeSelf)
            {
                hud.OnLeaveView();
                hud.gameObject.SetActive(false);
            }
        }
    }
    public void ShowAuctionHUD()
    {
        DefaultView auctionHUD = GetView(ViewState.AuctionHUD);
        auctionHUD.gameObject.SetActive(true);
        auctionHUD.OnEnterView();
    }
    public void HideAuctionHUD()
    {
        // Same rules as HideHUD: it never creates the auction HUD, and it leaves only when the HUD
        // is active.
        if (_viewDictionary.ContainsKey(ViewState.AuctionHUD))
        {
            DefaultView auctionHUD = GetView(ViewState.AuctionHUD);
            if (auctionHUD.gameObject.activeSelf)
            {

                auctionHUD.OnLeaveView();
                auctionHUD.gameObject.SetActive(false);
            }
        }
    }



    public void GoToAuctionEventView(UserAuctionEvent userAuctionEvent)
    {
        var param = new Dictionary<string, object>();
        param.Add("UserAuctionEvent", userAuctionEvent);
        ChangeView(ViewState.AuctionEvent, param);
    }

    public void GoToAuctionEventResultView(UserAuctionEvent userAuctionEvent)
    {
        var param = new Dictionary<string, object>();
        param.Add("UserAuctionEvent", userAuctionEvent);
        ChangeView(ViewState.AuctionEventResult, param);
    }

    public void GoToAuctionEntryView(bool showAnimation = true)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("is_play_show_animation", showAnimation);
        ChangeView(ViewState.AuctionEntry, param);
    }

    public void ShowAuctionPoolPopup(int auctionId, Action<CallBackIndex> cb)
    {
        var param = new Dictionary<string, object>();
        param.Add("AuctionIdKey", auctionId);

        Popup p = GetView(ViewState.AuctionPool) as Popup;
        ShowInPopupLayer(p);
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["real_call_back_key"] = cb;
        param["show_block"] = true;

        p.OnEnterView(param);
    }



    #endregion //HUD


    #region Caretaker
    public void GoToCaretakerView(bool showAnimation = true, float? recruitButtonScale = null)
    {
        var param = new Dictionary<string, object>();
        param.Add("is_play_show_animation", showAnimation);
        // The scale key is added only when given. Otherwise the view gets no entry at all.
        if (recruitButtonScale.HasValue)
        {
            param.Add("recruit_button_scale_key", recruitButtonScale.Value);
        }
        ChangeView(ViewState.Caretaker, param);
    }
    public void GoToCaretakerCollectionView(bool showAnimation = true, float? recruitButtonScale = null, bool isResetScroll = true)
    {
        var param = new Dictionary<string, object>();
        param.Add("is_play_show_animation", showAnimation);
        if (recruitButtonScale.HasValue)
        {
            param.Add("recruit_button_scale_key", recruitButtonScale.Value);
        }
        param["is_reset_scroll_key"] = isResetScroll;
        ChangeView(ViewState.CaretakerCollection, param);
    }
    public void ShowCaretakerSwapPopup(int exhibitId, Action<CallBackIndex> cb)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("exhibit_id", exhibitId);
        Popup p = GetView(ViewState.CaretakerSwap) as Popup;
        ShowInPopupLayer(p);
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["real_call_back_key"] = cb;
        param["show_block"] = true;

        p.OnEnterView(param);
    }
    public void ShowCaretakerInfoPopup(int caretakerId, Action<CallBackIndex> cb = null)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("caretaker_id", caretakerId);
        Popup p = GetView(ViewState.CaretakerInfo) as Popup;
        ShowInPopupLayer(p);
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["real_call_back_key"] = cb;
        param["show_block"] = false;
        p.OnEnterView(param);
    }
    #endregion

    #region Request
    public void GoToRequestView(int requestId)
    {
        var param = new Dictionary<string, object>();
        param.Add("RequestId", requestId);
        ChangeView(ViewState.Request, param);
    }
    public void GoToRequestProgressView(IUserRequest userRequest)
    {
        var param = new Dictionary<string, object>();
        param.Add("user_request_key", userRequest);
        ChangeView(ViewState.RequestProgress, param);
    }
    public void GoToRequestResultView(IUserRequest userRequest)
    {
        var param = new Dictionary<string, object>();
        // Under "RequestId" this view receives the IUserRequest object, whereas the other request
        // views get an int id under the same key.
        param.Add("RequestId", userRequest);
        ChangeView(ViewState.RequestResult, param);
    }
    public void GoToRequestPanelView()
    {
        var param = new Dictionary<string, object>();
        ChangeView(ViewState.RequestPanel, param);
    }
    public void GoToGachaView()
    {
        var param = new Dictionary<string, object>();
        ChangeView(ViewState.Gacha, param);
    }

    public void GoToGachaResultPopup(IGachaItem gachaItem, Action<CallBackIndex> cb)
    {
        Popup p = GetView(ViewState.GachaResultPopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["real_call_back_key"] = cb;
        param["show_block"] = false;
        param.Add("GachaItem", gachaItem);
        p.OnEnterView(param);
    }

    public void GoToGachaDuplicateResultPopup(int caretakerId, int caretakerSkillId, int level, Action<CallBackIndex> cb) {
        Popup p = GetView(ViewState.GachaDuplicateResultPopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["real_call_back_key"] = cb;
        param["show_block"] = false;
        param.Add("caretaker_id", caretakerId);
        param.Add("caretaker_skill_id", caretakerSkillId);
        param.Add("level", level);
        p.OnEnterView(param);
    }

    public void GoToGachaDuplicateMaxResultPopup(int caretakerId, long gainCashAmt, Action<CallBackIndex> cb) {
        Popup p = GetView(ViewState.GachaDuplicateMaxResultPopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["real_call_back_key"] = cb;
        param["show_block"] = false;
        param.Add("caretaker_id", caretakerId);
        param.Add("cash_gain_amt", gainCashAmt);
        p.OnEnterView(param);
    }

    public void GoToRequestPayLoanView(int requestId)
    {
        var param = new Dictionary<string, object>();
        param.Add("RequestId", requestId);
        ChangeView(ViewState.RequestPayLoan, param);
    }
    public void GoToRequestPayLoanResultView(int requestId)
    {
        var param = new Dictionary<string, object>();
        param.Add("RequestId", requestId);
        ChangeView(ViewState.RequestPayLoanResult, param);
    }

    public void GoToRequestTapVisitorView(int requestId) {
        var param = new Dictionary<string, object>();
        param.Add("RequestId", requestId);
        ChangeView(ViewState.RequestTapVisitor, param);
    }
    public void GoToRequestTapVisitorProgressView(int requestId) {
        var param = new Dictionary<string, object>();
        // The request is looked up when this is called and passed under the same key that
        // GoToRequestProgressView uses.
        param.Add("user_request_key", GameLogicController.Instance.RequestController.GetUserRequest(requestId));
        ChangeView(ViewState.RequestTapVisitorProgress, param);
    }
    #endregion

    #region Thief Cutscene
    public void GoToThiefCutsceneView(int scriptId, int artifactId, int thiefCharacterId, List<int> guardCharacterIdList, 
                    int defendGuardCharacterId, bool canSkip=true, int attackType = 0, int breakInType = 0, int stealType = 0)
    {
        var param = new Dictionary<string, object>();
        param.Add("script", scriptId);
        param.Add("thief_character_id", thiefCharacterId);
        param.Add("guard_character_id", guardCharacterIdList);
        param.Add("artifact_id", artifactId);
        param.Add("guard_success_id", defendGuardCharacterId);
        param.Add("attack_type", attackType);
        param.Add("break_in_type", breakInType);
        param.Add("steal_type", stealType);
        param.Add("can_skip", canSkip);
        ChangeView(ViewState.ThiefCutcene, param);
    }
    #endregion



    #region IAP Store
    public void GoToIapStoreView()
    {
        var param = new Dictionary<string, object>();
        ChangeView(ViewState.IapStore, param);
    }
    #endregion

    #region Tutorial

    public void ShowDialoguePopup(int dialogueSetId, Action<CallBackIndex> cb, float autoProgressTime = 0f)
    {
        Popup p = GetView(ViewState.DialoguePopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["real_call_back_key"] = cb;
        param["show_block"] = false;
        param["dialog_set_id"] = dialogueSetId;
        param["auto_progress_time"] = autoProgressTime;

        p.OnEnterView(param);
    }

    /// <summary>
    /// Uses the same cached DialoguePopup as ShowDialoguePopup. No real callback is passed;
    /// completion is reported through "tutorial_cb" with the flag. Opening both at once pushes one
    /// instance twice.
    /// </summary>
    public void ShowTutorialDialoguePopup(int dialogueSetId, TutorialFlag flag, Action<TutorialFlag> onFinishedCb, float autoProgressTime = 0f)
    {
        Popup p = GetView(ViewState.DialoguePopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["show_block"] = false;
        param["dialog_set_id"] = dialogueSetId;
        param["tutorial_flag"] = flag;
        param["tutorial_cb"] = onFinishedCb;
        param["auto_progress_time"] = autoProgressTime;


        p.OnEnterView(param);
    }

    public void GoToSelectCharacterView(Action onClickCb = null)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param["on_close_cb"] = onClickCb;
        ChangeView(ViewState.SelectCharacter, param);
    }

    public void ShowTutorialToolTip(TutorialFlag flag, int tooltipCount, Action<CallBackIndex> cb)
    {
        Popup p = GetView(ViewState.TutorialTooltipPopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["real_call_back_key"] = cb;
        param["show_block"] = false;
        param["tutorial_flag"] = flag;
        param["tooltip_count"] = tooltipCount;

        p.OnEnterView(param);
    }

    public void ShowTutorialAuctionToolTip(TutorialFlag flag, int tooltipCount, Action<CallBackIndex> cb) {
        Popup p = GetView(ViewState.TutorialAuctionTooltipPopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["real_call_back_key"] = cb;
        param["show_block"] = false;
        param["tutorial_flag"] = flag;
        param["tooltip_count"] = tooltipCount;

        p.OnEnterView(param);
    }

    public void ShowTutorialAuctionPreviewArtToolTip(TutorialFlag flag, int tooltipCount, Action<CallBackIndex> cb) {
        Popup p = GetView(ViewState.TutorialAuctionPreviewArtTooltipPopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["real_call_back_key"] = cb;
        param["show_block"] = false;
        param["tutorial_flag"] = flag;
        param["tooltip_count"] = tooltipCount;

        p.OnEnterView(param);
    }

    public void GoToScrollTooltipView(int targetBlock, TutorialFlag flag, Action<TutorialFlag> onFinishedCb)
    {
        Popup p = GetView(ViewState.ScrollTooltipView) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["show_block"] = false;
        param["tutorial_flag"] = flag;
        param["tutorial_cb"] = onFinishedCb;
        param["block"] = targetBlock;

        p.OnEnterView(param);
    }

    public void ShowMassGainCoinPopup(long startAmount, long endAmount, TutorialFlag flag, Action<TutorialFlag> onFinishedCb)
    {
        Popup p = GetView(ViewState.MassGainCoinPopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["show_block"] = false;
        param["tutorial_flag"] = flag;
        param["tutorial_cb"] = onFinishedCb;
        param["start_amount"] = startAmount;
        param["end_amount"] = endAmount;

        p.OnEnterView(param);
    }

    public void ShowGainItemPopup(string title, string type, long amount, string icon = null, bool haveNext = false, Action<CallBackIndex> cb = null)
    {
        Popup p = GetView(ViewState.GainItemPopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["show_block"] = true;
        param["gain_item_type"] = type;
        param["gain_amount"] = amount;
        param["icon"] = icon;
        param["have_next"] = haveNext;
        param["real_call_back_key"] = cb;
        param["title_key"] = title;

        p.OnEnterView(param);
    }

    public void ShowAlertPopup(string title, string desc, AlertPopup.AlertType alertType, Action<CallBackIndex> cb)
    {
        Popup p = GetView(ViewState.AlertPopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["show_block"] = true;
        param["real_call_back_key"] = cb;
        param["title_key"] = title;
        param["desc_key"] = desc;
        param["alert_type"] = alertType;

        p.OnEnterView(param);
    }

    public void ShowConfirmPopup(string title, string dialogue, int characterId, List<CallBackIndex> buttonList, List<string> buttonTextList = null, string costType = null, long costAmount = 0, Action<CallBackIndex> cb = null, string characterAnimation = "StandIdleFront")
    {
        // Wrapper that passes no target-character list.
        ShowConfirmPopupWithTargetCharacterAnimation(title, dialogue, characterId, buttonList, buttonTextList, costType, costAmount, cb, characterAnimation, null);
    }

    public void ShowConfirmPopupWithTargetCharacterAnimation(string title, string dialogue, int characterId, List<CallBackIndex> buttonList, List<string> buttonTextList, string costType, long costAmount, Action<CallBackIndex> cb, string characterAnimation = "StandIdleFront", List<CallBackIndex> targetCharacter = null)
    {
        Popup p = GetView(ViewState.ConfirmPopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["show_block"] = true;
        param["dialogue"] = dialogue;
        param["cost_type"] = costType;
        param["cost_amount"] = costAmount;
        param["button_list"] = buttonList;
        param["character_id"] = characterId;
        param["character_animation"] = characterAnimation;
        param["button_text_list"] = buttonTextList;
        // This key holds a List<CallBackIndex>, not a flag.
        param["show_target_character_animation"] = targetCharacter;
        param["real_call_back_key"] = cb;
        param["title_key"] = title;

        p.OnEnterView(param);
    }

    public void GoToPanMuseumPopup(int targetBlock, float panTime, TutorialFlag flag, Action<TutorialFlag> onFinishedCb, bool isDecelerate = false)
    {
        Popup p = GetView(ViewState.PanMuseumPopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["show_block"] = false;
        param["tutorial_flag"] = flag;
        param["tutorial_cb"] = onFinishedCb;
        param["block"] = targetBlock;
        param["pan_time"] = panTime;
        param["is_decelerate"] = isDecelerate;

        p.OnEnterView(param);
    }

    public void GoToMuseumOnFirePopup(int dialogueSetId, Action<CallBackIndex> cb, float autoProgressTime = 0f)
    {
        Popup p = GetView(ViewState.MuseumOnFirePopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["real_call_back_key"] = cb;
        param["show_block"] = false;
        param["dialog_set_id"] = dialogueSetId;
        param["auto_progress_time"] = autoProgressTime;

        p.OnEnterView(param);
    }
    #endregion


    #region Input Panel
    /// <summary>
    /// No real callback is passed here. The entered value comes back as a long through
    /// "input_callback_key".
    /// </summary>
    public void ShowInputPopup(Action<long> inputCb)
    {
        Popup p = GetView(ViewState.InputPopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["show_block"] = false;
        param.Add("input_callback_key", inputCb);
        p.OnEnterView(param);
    }

    public void ShowTestThiefInputPopup() {
        Popup p = GetView(ViewState.TestThiefInputPopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["show_block"] = false;
        p.OnEnterView(param);
    }



    public void GoToSettingView()
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        ChangeView(ViewState.Setting, param);
    }

    #endregion

    #region Challenge
    public void GoToChallengeView(int challengeId = 0)
    {
        var param = new Dictionary<string, object>();
        param.Add("challenge_id", challengeId);
        ChangeView(ViewState.Challenge, param);
    }

    public void GoToChallengeInviteView(int challengeId = 0)
    {
        var param = new Dictionary<string, object>();
        param.Add("challenge_id", challengeId);
        ChangeView(ViewState.ChallengeInvite, param);
    }
    #endregion


    #region Facebook
    public void GoToFacebookLoginView(Action<bool> onClickCb = null)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param["on_close_cb"] = onClickCb;
        ChangeView(ViewState.FacebookLogin, param);
    }

    public void GoToFacebookRewardView()
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        ChangeView(ViewState.FacebookReward, param);
    }


    #endregion


    public void ShowArtifactFakePopup(int artifactId, Action<CallBackIndex> cb)
    {
        Popup p = GetView(ViewState.ArtifactFakePopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["real_call_back_key"] = cb;
        param["show_block"] = false;
        param.Add("artifact_id", artifactId);
        p.OnEnterView(param);
    }

    public void ShowCaretakerUpgradeResultPopup(int caretakerId, int prevAbility, int newAbility, Action<CallBackIndex> cb) {
        Popup p = GetView(ViewState.CaretakerUpgradeResultPopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["real_call_back_key"] = cb;
        param["show_block"] = false;
        param.Add("caretaker_id", caretakerId);
        param.Add("prev_ability", prevAbility);
        param.Add("new_ability", newAbility);
        p.OnEnterView(param);
    }

    public void ShowArtifactPhotoPopup(int artifactId, bool isFake, Action<CallBackIndex> cb) {
        Popup p = GetView(ViewState.ArtifactPhotoPopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["real_call_back_key"] = cb;
        param["show_block"] = false;
        param.Add("artifact_id", artifactId);
        param.Add("is_fake", isFake);
        p.OnEnterView(param);
    }

    public void GoToMuseumManageView(int exhibitIndex = 0, bool showAnimation = true)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("exhibit_id", exhibitIndex);
        param.Add("is_play_show_animation", showAnimation);
        ChangeView(ViewState.MuseumManageView, param);
    }

    public void ShowLanguagePopup()
    {
        Popup p = GetView(ViewState.LanguagePopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["show_block"] = true;
        p.OnEnterView(param);
    }

    public void ShowIncomeBonusVideoPopup()
    {
        Popup p = GetView(ViewState.IncomeBonusVideoPopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["show_block"] = true;
        p.OnEnterView(param);

    }

    public void ShowStarterPackPopup(int iapStoreId)
    {
        Popup p = GetView(ViewState.StarterPackPopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["show_block"] = true;
        param["iap_store_id"] = iapStoreId;
        p.OnEnterView(param);
    }

    public void ShowWhatsNewPopup()
    {
        Popup p = GetView(ViewState.WhatsNewPopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["show_block"] = true;
        p.OnEnterView(param);
    }

    public void ShowFacebookInvitePopup() {
        Popup p = GetView(ViewState.FacebookInvitePopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["show_block"] = true;
        p.OnEnterView(param);
    }

    public void ShowMailBoxPopup()
    {
        Popup p = GetView(ViewState.MailBoxPopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["show_block"] = true;
        p.OnEnterView(param);
    }

    public void ShowMoreGamesPopup()
    {
        Popup p = GetView(ViewState.MoreGamesPopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["show_block"] = true;
        p.OnEnterView(param);
    }

    public void ShowPatchNotesPopup()
    {
        Popup p = GetView(ViewState.PatchNotesPopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["show_block"] = true;
        p.OnEnterView(param);
    }

    public void ShowRateUsPopup(Action<CallBackIndex> cb)
    {
        Popup p = GetView(ViewState.RateUsPopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["show_block"] = true;
        param["real_call_back_key"] = cb;
        p.OnEnterView(param);
    }

    public void ShowThanksForRatePopup(Action<CallBackIndex> cb)
    {
        Popup p = GetView(ViewState.ThanksForRatePopup) as Popup;
        ShowInPopupLayer(p);
        var param = new Dictionary<string, object>();
        param["popup_to_viewmanager"] = new Action<CallBackIndex, Action<CallBackIndex>, Popup>(ClosePopup);
        param["show_block"] = true;
        param["real_call_back_key"] = cb;
        p.OnEnterView(param);
    }

    /// <summary>
    /// Hidden cached views are included, so they show the new language when they next open.
    /// Destroyed entries compare equal to null and are skipped.
    /// </summary>
    public void UpdateAllViewTranslation()
    {
        foreach(var view in ViewDictionary)
        {
            if (view.Value != null)
            {
                view.Value.UpdateTranslateText();
            }
        }
    }

    /// <summary>
    /// The effect is created once and reused. It is parked under the cache container after playing.
    /// If the prefab has no UIAnimationClip, cb runs at once so the caller's flow still continues.
    /// </summary>
    public void ShowEnterAuctionAnimation(Action cb)
    {
        if (_enterAuctionAnimationClip == null)
        {
            GameObject effectObj = Instantiate(EnterAuctionEffectPrefab);
            effectObj.transform.localRotation = Quaternion.identity;
            effectObj.transform.localScale = Vector3.one;
            _enterAuctionAnimationClip = effectObj.GetComponent<UIAnimationClip>();
        }
        
        if (_enterAuctionAnimationClip != null)
        {
            _enterAuctionAnimationClip.transform.SetParent(FrontLayerContainer.transform, false);
            _enterAuctionAnimationClip.PlayShowAnimation(() =>
            {
                // The effect is parked before cb runs, so cb can start another front-layer effect.
                _enterAuctionAnimationClip.transform.SetParent(PanelCacheContainer.transform, false);
                if (cb != null)
                {
                    cb();
                }
            });
        } else
        {
            if (cb != null)
            {
                cb();
            }
        }
    }

    /// <summary>
    /// Index 1 plays "open" and 2 plays "open2". Any other index skips the animation and runs cb at
    /// once, without creating the effect.
    /// </summary>
    public void ShowLeaveAuctionAnimation(Action cb, int index)
    {
        string animationId = string.Empty;
        if (index == 1)
        {
            animationId = "open";
        }
        else if (index == 2)
        {
            animationId = "open2";
        }


        if (string.IsNullOrEmpty(animationId))
        {
            if (cb != null)
            {
                cb();
            }
            return;
        }
        
        if (_leaveAuctionAnimationClip == null)
        {
            GameObject effectObj = Instantiate(LeaveAuctionEffectPrefab);
            effectObj.transform.localRotation = Quaternion.identity;
            effectObj.transform.localScale = Vector3.one;
            _leaveAuctionAnimationClip = effectObj.GetComponent<UIAnimationClip>();
        }
       

        if (_leaveAuctionAnimationClip != null)
        {
            _leaveAuctionAnimationClip.transform.SetParent(FrontLayerContainer.transform, false);
            _leaveAuctionAnimationClip.PlayAnimation(index, animationId, () =>
            {
                // Parked before cb runs, the same as the enter animation.
                _leaveAuctionAnimationClip.transform.SetParent(PanelCacheContainer.transform, false);
                if (cb != null)
                {
                    cb();
                }
            });
        }
        else
        {
            if (cb != null)
            {
                cb();
            }
        }
    }

    /// <summary>
    /// Shows or hides the ImageBlock overlay. Init always starts it hidden.
    /// </summary>
    public void EnableUIBlock(bool enable)
    {
        ImageBlock.gameObject.SetActive(enable);
    }
}
