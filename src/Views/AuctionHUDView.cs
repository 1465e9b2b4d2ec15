/*
 * Drives the heads-up display for a map auction. It builds the 3D auction scene view once and pins
 * several UI elements to canvas points projected from that scene's camera. It mirrors auction,
 * user and controller properties into text, buttons and bubbles. On entering the view it drops old
 * subscriptions, adds weak property watchers and calls each handler once, so the UI shows current
 * values before any change fires. OnStateChanged picks which panels and buttons show in each
 * auction state, auctioneer lines play as a DOTween sequence, and bidder quips reuse cached
 * bubbles. Button handlers forward to the auction and preview controllers and pause around confirm
 * popups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Melsatra;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;
using LORVAFEN.WorldGen;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    /// <summary>
    /// HUD view shown over the auction scene; it must be initialised with Init before OnEnterView,
    /// because the handlers read the controllers that Init assigns.
    /// </summary>
    public class AuctionHUDView : DefaultView
    {
        /// <summary>
        /// Key in OnEnterView's parameter dictionary whose value is the IUserMapAuction to display.
        /// </summary>
        public const string CurrentAuctionKey = "CurrentAuction";
        /// <summary>
        /// Cache key shared by OnShowQuipBubble, which takes a bubble, and OnQuipAnimationFinished,
        /// which returns it.
        /// </summary>
        private const string QuipBubbleCacheKey = "QuipBubble";

        public MapAuctionView MapAuctionViewPrefab;
        public LORVAFEN.UI.QuipBubble QuipBubblePrefab;
        public Button BtnBid;
        public Button BtnMultiplier;
        public Button BtnPause;
        public Button BtnSkipOff;

        public Button BtnSkipOn;
        public HUDElementView CoinContainer;
        public Text TextMultiplier;
        public Text TextBidCost;
        /// <summary>
        /// Shown exactly when BtnBid is not interactable (see OnIsPlayerHighestBidChanged).
        /// </summary>
        public Image ImageBidBlocker;
        public UITextBubble AuctioneerTextBubble;
        public BidRemainTimeBar BidRemainTimeBar;
        public RectTransform AuctionSignContainer;
        public RectTransform HighestBidContainer;
        public Text TextCurrentHighestBid;
        public TrendIcon TrendIcon1;
        public TrendIcon TrendIcon2;

        public RectTransform BottomBar;

        [Header("Auction Preview Art")]
        public Text TextAuctionState;

        public UIButton BtnStartAuction;
        public UIButton BtnNextPreview;
        public UIButton BtnPreviousPreview;
        public Text TextPreviewRemainTime;

        /// <summary>
        /// Count of quip bubbles still animating; each new quip lasts 3 + 1.5 × this count seconds,
        /// so overlapping quips stay up longer.
        /// </summary>
        private int _activeQuipCount;
        /// <summary>
        /// Target rect for every world-to-canvas projection in this view.
        /// </summary>
        private RectTransform _canvasRectTransform;
        
        /// <summary>
        /// Passed as the visibility flag to SetSkipButtonEnabled; while it is false both skip
        /// buttons are hidden whatever the state.
        /// </summary>
        private bool _isShowSkipButton;

        /// <summary>
        /// Created in Init only when still null, so a second Init reuses the same scene instance.
        /// </summary>
        private MapAuctionView MapAuctionInstance { get; set; }
        private IUserDataService UserService { get; set; }
        private IAuctionController AuctionController { get; set; }
        private IAuctionPreviewController AuctionPreviewController { get; set; }

        private ITutorialController TutorialController { get; set; }

        /// <summary>
        /// Replaced only when OnEnterView gets a parameter with CurrentAuctionKey; otherwise the
        /// previous auction stays.
        /// </summary>
        public IUserMapAuction CurrentAuction { get; protected set; }
        /// <summary>
        /// BottomBar's shown local Y, captured on first entry before any hide moves it; hide and
        /// show offsets are measured from it.
        /// </summary>
        private float _bottomBarY;
        /// <summary>
        /// Set once the player confirms leaving from the pause popup, so a late photo-popup
        /// callback does not start the auction.
        /// </summary>
        private bool _isLeavingAuction;
        /// <summary>
        /// Alternates between 0 and 1 to switch the babble clip on each generic auctioneer line.
        /// </summary>
        private int _auctioneerBabbleIndex;
        /// <summary>
        /// Running auctioneer dialogue sequence; it is stopped before a new one starts or when the
        /// player leaves.
        /// </summary>
        private Sequence _seq;

        public override void Init()
        {
            base.Init();
            // Controllers and services come from the GameLogicController singleton and are cached
            // for all handlers below.
            this.AuctionController = GameLogicController.Instance.AuctionController;
            this.AuctionPreviewController = GameLogicController.Instance.AuctionPreviewController;
            this.UserService = GameLogicController.Instance.UserDataService;
            this.TutorialController = GameLogicController.Instance.TutorialController;
            this.BidRemainTimeBar.SetVisibility(false);

            this._canvasRectTransform = this.ViewManager.UICanvas.GetComponent<RectTransform>();

            if (this.MapAuctionInstance == null)
            {
                this.MapAuctionInstance = Instantiate(MapAuctionViewPrefab).GetComponent<MapAuctionView>();
                this.MapAuctionInstance.Init(this.AuctionController, this.AuctionPreviewController);
            }

            // The pause button, auction sign and auctioneer bubble are placed over marker
            // transforms in the auction scene, projected through that scene's camera; their
            // positions are computed only here.
            this.BtnPause.transform.localPosition = MapTapView.WorldToCanvasPosition(this._canvasRectTransform,
                this.MapAuctionInstance.Camera, this.MapAuctionInstance.BtnPauseAreaUIPosition.transform.position);
            this.AuctionSignContainer.transform.localPosition = MapTapView.WorldToCanvasPosition(this._canvasRectTransform
                , this.MapAuctionInstance.Camera, this.MapAuctionInstance.BidDisplayUIPosition.transform.position);
            this.AuctioneerTextBubble.transform.localPosition = MapTapView.WorldToCanvasPosition(this._canvasRectTransform
                , this.MapAuctionInstance.Camera, this.MapAuctionInstance.AuctioneerBubbleUIPosition.transform.position);
        }

        public override void OnEnterView(Dictionary<string, object> param = null)
        {
            base.OnEnterView(param);
            // Drops subscriptions from an earlier entry so handlers do not stack up across visits.
            this.ClearDisposables();
            this._isLeavingAuction = false;
            // Starting at 0 makes the first generic auctioneer line play VOX_babble_2.
            this._auctioneerBabbleIndex = 0;
            
            if (param != null && param.ContainsKey(CurrentAuctionKey))
                this.CurrentAuction = param[CurrentAuctionKey] as IUserMapAuction;

            if (this.CurrentAuction != null)
            {
                // reset the skip button visibility
                _isShowSkipButton = false;

                // Both UserCoin and PlayerSpendCoin route to OnPlayerSpendCoinChanged, because the
                // coin display is derived from both.
                this.AddDisposable(PropertyWeakSubscription.Subscribe(this.CurrentAuction,
                    () => this.CurrentAuction.HighestBid, this.OnHighestBidChanged));
                this.AddDisposable(PropertyWeakSubscription.Subscribe(this.UserService, () => this.UserService.UserCoin,
                    this.OnPlayerSpendCoinChanged));
                this.AddDisposable(PropertyWeakSubscription.Subscribe(this.CurrentAuction,
                    () => this.CurrentAuction.PlayerSpendCoin, this.OnPlayerSpendCoinChanged));
                this.AddDisposable(PropertyWeakSubscription.Subscribe(this.CurrentAuction,
                    () => this.CurrentAuction.BidAmount, this.OnBidAmountChanged));
                this.AddDisposable(PropertyWeakSubscription.Subscribe(this.CurrentAuction,
                    () => this.CurrentAuction.Multiplier, this.OnMultiplierChanged));
                this.AddDisposable(PropertyWeakSubscription.Subscribe(this.AuctionController,
                    () =>this.AuctionController.AuctioneerText, this.OnAuctioneerDialogueChanged));
                this.AddDisposable(PropertyWeakSubscription.Subscribe(this.AuctionController,
                    () => this.AuctionController.TriggerAuctionStateChanged, this.OnStateChanged));
                this.AddDisposable(PropertyWeakSubscription.Subscribe(this.AuctionController,
                    () => this.AuctionController.TriggerQuipBubble, this.OnShowQuipBubble));
                this.AddDisposable(PropertyWeakSubscription.Subscribe(this.CurrentAuction,
                    () => this.CurrentAuction.IsPlayerHighestBid, this.OnIsPlayerHighestBidChanged));
                this.AddDisposable(PropertyWeakSubscription.Subscribe(this.CurrentAuction,
                    () => this.CurrentAuction.IsPlayerHighestBid, this.OnIsPlayerHighestBidChanged));

                // Runs each handler once so text and buttons match the current values immediately,
                // not only after the next change.
                this.OnPlayerSpendCoinChanged();
                this.OnStateChanged();
                this.OnHighestBidChanged();
                this.OnBidAmountChanged();
                this.OnMultiplierChanged();
            }

            // These resets run even when there is no current auction.
            this.BtnPause.gameObject.SetActive(true);
            this.HighestBidContainer.gameObject.SetActive(false);
            this.TextAuctionState.gameObject.SetActive(false);
            this.AuctioneerTextBubble.gameObject.SetActive(false);

            this.UpdateTranslateText();
            SoundManager.PlayMusic("AuctionTheme");
            
            // Captured before HideBottomBar below moves the bar, so the stored value is the shown
            // position.
            if (_bottomBarY == 0)
                _bottomBarY = this.BottomBar.localPosition.y;
            
            // Hides the bar at once; it slides back in when the artifact photo popup closes.
            HideBottomBar(false);
            // When the photo popup closes, the auction starts and the bottom bar animates in,
            // unless the player has already chosen to leave.
            if (this.CurrentAuction != null)
            ViewManager.ShowArtifactPhotoPopup((int)CurrentAuction.CurrentItem.AuctionItemValue, false, index =>
            {
                if (_isLeavingAuction) return;
                OnStartAuctionClicked();
                ShowBottomBar(true);
            });
        }

        /// <summary>
        /// Shows spendable coins: with UserCoin 1000 and PlayerSpendCoin 250 the display reads 750.
        /// Requires CurrentAuction to be set.
        /// </summary>
        public void OnPlayerSpendCoinChanged()
        {
            this.CoinContainer.SetNumber(this.UserService.UserCoin - this.CurrentAuction.PlayerSpendCoin);
        }

        /// <summary>
        /// A multiplier of 3 shows as "3X".
        /// </summary>
        public void OnMultiplierChanged() =>
            this.TextMultiplier.text = $"{this.CurrentAuction.Multiplier}X";

        public void OnBidAmountChanged() =>
            this.TextBidCost.text = Converters.ShortenNumberText(this.CurrentAuction.BidAmount);

        /// <summary>
        /// A new highest bid can change whether the player holds it, so the bid button state is
        /// refreshed as well.
        /// </summary>
        public void OnHighestBidChanged()
        {
            this.TextCurrentHighestBid.text = Converters.ShortenNumberText(this.CurrentAuction.HighestBid);
            this.OnIsPlayerHighestBidChanged();
        }

        /// <summary>
        /// Bidding is allowed only when the controller permits it and the player is not already the
        /// top bidder; the blocker image covers the button whenever it is disabled.
        /// </summary>
        public void OnIsPlayerHighestBidChanged()
        {
            this.BtnBid.interactable = this.AuctionController.CanPlaceBid && !this.CurrentAuction.IsPlayerHighestBid;
            this.ImageBidBlocker.gameObject.SetActive(!this.BtnBid.interactable);
        }

        /// <summary>
        /// Each case touches only some elements, so whatever a state leaves alone keeps its setting
        /// from earlier states.
        /// </summary>
        public void OnStateChanged()
        {
            switch (this.AuctionController.TriggerAuctionStateChanged)
            {
                // Before the auction starts, the start button is visible but greyed and all
                // preview and bid controls are hidden.
                case AuctionState.Init:
                    this.BtnStartAuction.gameObject.SetActive(true);
                    this.BtnStartAuction.SetButtonState(false, UIConfig.UIButtonColor.Grey);
                    this.BtnNextPreview.gameObject.SetActive(false);
                    this.BtnPreviousPreview.gameObject.SetActive(false);
                    this.BtnBid.gameObject.SetActive(false);
                    this.TextPreviewRemainTime.gameObject.SetActive(false);
                    this.TextAuctionState.gameObject.SetActive(false);
                    break;
                // During curtain transitions, navigation and start are greyed so no input lands
                // mid-animation.
                case AuctionState.CurtainOpen:
                case AuctionState.CurtainClose:
                    this.HighestBidContainer.gameObject.SetActive(false);
                    this.AuctioneerTextBubble.gameObject.SetActive(false);
                    this.SetSkipButtonEnabled(_isShowSkipButton, false);
                    this.BtnPreviousPreview.SetButtonState(false, UIConfig.UIButtonColor.Grey);
                    this.BtnNextPreview.SetButtonState(false, UIConfig.UIButtonColor.Grey);
                    this.BtnStartAuction.SetButtonState(false, UIConfig.UIButtonColor.Grey);
                    break;
                case AuctionState.PreviewPrevCurtainOpen:
                case AuctionState.PreviewPrevCurtainClose:
                case AuctionState.PreviewNextCurtainOpen:
                case AuctionState.PreviewNextCurtainClose:
                    this.HighestBidContainer.gameObject.SetActive(false);
                    this.BtnPreviousPreview.SetButtonState(false, UIConfig.UIButtonColor.Grey);
                    this.BtnNextPreview.SetButtonState(false, UIConfig.UIButtonColor.Grey);
                    this.BtnStartAuction.SetButtonState(false, UIConfig.UIButtonColor.Grey);
                    break;
                // The page label is filled from a translated template; a zero-based preview index
                // of 0 with 5 previews gives page 1 of 5.
                case AuctionState.Intro:
                    this.TrendIcon1.SetTrend(CurrentAuction.CurrentItem.Trend1);
                    this.TrendIcon2.SetTrend(CurrentAuction.CurrentItem.Trend2);
                    this.SetSkipButtonEnabled(_isShowSkipButton, false);
                    this.TextAuctionState.text = TranslationService.GetTranslatedText("UI_Auction_PageNumber")
                        .Replace("[CurrentPage]", (AuctionPreviewController.CurrentPreviewIndex + 1).ToString())
                        .Replace("[TotalPage]", AuctionPreviewController.TotalPreviewCount.ToString());
                    this.TextAuctionState.gameObject.SetActive(true);
                    break;
                // Bidding is the only state that calls SetSkipButtonEnabled with canSkip true, and
                // it switches the HUD from preview controls to the bid button and highest-bid
                // panel.
                case AuctionState.Bidding:
                    this.OnIsPlayerHighestBidChanged();
                    this.SetSkipButtonEnabled(_isShowSkipButton, true);
                    this.BtnStartAuction.gameObject.SetActive(false);
                    this.BtnBid.gameObject.SetActive(true);
                    this.TextPreviewRemainTime.gameObject.SetActive(false);
                    this.BtnNextPreview.gameObject.SetActive(false);
                    this.BtnPreviousPreview.gameObject.SetActive(false);
                    this.TextAuctionState.gameObject.SetActive(false);
                    this.HighestBidContainer.gameObject.SetActive(true);
                    break;
                case AuctionState.Sold:
                case AuctionState.NotSold:
                    this.SetSkipButtonEnabled(_isShowSkipButton, false);
                    break;
                case AuctionState.ShowResult:
                case AuctionState.CheckEvent:
                    this.SetSkipButtonEnabled(_isShowSkipButton, false);
                    break;
                // Whether Previous is shown depends on CanPreviewPrevious, but whether it is
                // enabled depends on the index.
                case AuctionState.PreviewArtifact:
                    this.BtnNextPreview.gameObject.SetActive(true);
                    if (this.AuctionPreviewController.CanPreviewPrevious)
                        this.BtnPreviousPreview.gameObject.SetActive(true);
                    this.BtnStartAuction.SetButtonState(true, UIConfig.UIButtonColor.Green);
                    this.BtnBid.gameObject.SetActive(false);

                    // With index 0 of 3 previews, Previous is grey and Next is green; at index 2,
                    // Next turns grey.
                    var canPreviewPrev = AuctionPreviewController.CurrentPreviewIndex > 0;
                    var canPreviewNext = AuctionPreviewController.CurrentPreviewIndex <
                                         AuctionPreviewController.TotalPreviewCount - 1;
                    this.BtnPreviousPreview.SetButtonState(canPreviewPrev,
                        canPreviewPrev ? UIConfig.UIButtonColor.Green : UIConfig.UIButtonColor.Grey);
                    this.BtnNextPreview.SetButtonState(canPreviewNext,
                        canPreviewNext ? UIConfig.UIButtonColor.Green : UIConfig.UIButtonColor.Grey);

                    // The remaining-time text is only switched on here; this case never hides it.
                    if (AuctionPreviewController.PreviewRemainTime > 0)
                    {
                        this.TextPreviewRemainTime.gameObject.SetActive(true);
                    }

                    this.TextAuctionState.text = TranslationService.GetTranslatedText("UI_Auction_PageNumber")
                        .Replace("[CurrentPage]", (AuctionPreviewController.CurrentPreviewIndex + 1).ToString())
                        .Replace("[TotalPage]", AuctionPreviewController.TotalPreviewCount.ToString());
                    this.TextAuctionState.gameObject.SetActive(true);
                    break;
                // While bidders quip, the highest-bid panel stays visible and the page label is
                // hidden.
                case AuctionState.NpcQuip:
                    this.TextAuctionState.gameObject.SetActive(false);
                    this.HighestBidContainer.gameObject.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Plays each string in turn: a callback sets the text and voice clip, then a 0.1 s
        /// vertical scale shake and a 1.5 s hold follow. Three strings take about 4.8 s.
        /// </summary>
        public void PopAuctioneerText(AuctionDialogType auctionDialogType
            , List<string> textArray
            , bool isCountdown = false
            , UITextBubble.FrameConfig.TypeEnum frameType = UITextBubble.FrameConfig.TypeEnum.White
            , bool showTimer = false
            , float countdownTime = 0
            , int fontSize = 30)
        {
            // Rewinding before Kill puts the bubble's scale back to where the sequence started it.
            if (_seq != null && _seq.IsPlaying())
            {
                _seq.Rewind();
                _seq.Kill();                
            }

            var textBubble = isCountdown ? AuctioneerTextBubble : AuctioneerTextBubble;
            textBubble.gameObject.SetActive(true);
            // Resets scale in case an earlier shake was stopped partway.
            textBubble.transform.localScale = Vector3.one;
            textBubble.TextBidAmount.resizeTextMaxSize = fontSize;

            textBubble.SetColor(frameType);
            // Countdown lines are centred and other lines are top-left aligned.
            textBubble.TextBidAmount.alignment = isCountdown ? TextAnchor.MiddleCenter : TextAnchor.UpperLeft;

            _seq = DOTween.Sequence();

            for (int i = 0; i < textArray.Count; i++)
            {
                // Copies the string into a local so each callback captures its own entry, not the
                // loop variable.
                var text = textArray[i];
                _seq.AppendCallback(() =>
                {
                    textBubble.TextBidAmount.text = text;
                    // Stops any babble still playing so clips do not overlap when the next line
                    // shows.
                    SoundManager.Stop("VOX_babble_1");
                    SoundManager.Stop("VOX_babble_2");
                    switch (auctionDialogType)
                    {
                        case AuctionDialogType.Bid1:
                            SoundManager.Play("VOX_going_once");
                            break;
                        case AuctionDialogType.Bid2:
                            SoundManager.Play("VOX_going_twice");
                            break;
                        case AuctionDialogType.Bid3:
                            SoundManager.Play("VOX_going_three");
                            break;
                        case AuctionDialogType.Sold:
                            SoundManager.Play("VOX_sold");
                            break;
                        default:
                            // Index 0 plays babble_2 and flips to 1, and the next generic line
                            // plays babble_1 and flips back.
                            if (_auctioneerBabbleIndex > 0)
                                SoundManager.Play("VOX_babble_1");
                            else
                                SoundManager.Play("VOX_babble_2");
                            _auctioneerBabbleIndex = (_auctioneerBabbleIndex + 1) % 2;
                            break;
                    }
                });
                // Shakes only the Y scale: strength 0.5, vibrato 10, randomness 90, fading out.
                _seq.Append(textBubble.transform.DOShakeScale(0.1f, new Vector3(0, 0.5f, 0), 10, 90, true));
                _seq.AppendInterval(1.5f);
            }

            _seq.Play();
        }
        

        public void OnAuctioneerDialogueChanged()
        {
            // A null value means no line to show and is ignored.
            var newBubble = AuctionController.AuctioneerText;
            if (newBubble != null)
            {
                var frame = UITextBubble.FrameConfig.TypeEnum.White;
                // Sold and player highest uses GoldWithGem; sold to someone else uses Silver;
                // unsold with the player ahead uses Gold; otherwise White.
                if (newBubble.IsSold)
                    frame = newBubble.IsPlayerHighestBid
                        ? UITextBubble.FrameConfig.TypeEnum.GoldWithGem
                        : UITextBubble.FrameConfig.TypeEnum.Silver;
                else
                    frame = newBubble.IsPlayerHighestBid ? UITextBubble.FrameConfig.TypeEnum.Gold : UITextBubble.FrameConfig.TypeEnum.White;
                
                PopAuctioneerText(newBubble.AuctionDialogType, newBubble.Message, newBubble.IsCountdown, frame, newBubble.ShowTimer, newBubble.CooldownTime, newBubble.FontSize);
            }
        }

        public void OnShowQuipBubble()
        {
            // The same index selects both the auction's participant data and the scene's
            // participant object, so the two lists must be in the same order; ElementAt throws if
            // the index is past either end.
            var quipIndex = this.AuctionController.TriggerQuipBubble;
            var userAuctionNpc = this.CurrentAuction.ParticipantList.ElementAt(quipIndex);
            var participant = this.MapAuctionInstance.AuctionParticiantList.ElementAt(quipIndex);

            // Reuses a cached bubble when one is available and only instantiates when the cache
            // returns null.
            var quipBubbleInst = this.CacheManager.GetGameObject(QuipBubbleCacheKey);
            if (quipBubbleInst == null)
                quipBubbleInst = Instantiate(this.QuipBubblePrefab.gameObject, this.transform);

            var quipBubble = quipBubbleInst.GetComponent<LORVAFEN.UI.QuipBubble>();

            // Re-parents because a cached bubble may be attached elsewhere.
            quipBubble.transform.SetParent(this.transform);
            // Places the bubble 60 world units above the participant, projected onto the canvas.
            quipBubble.transform.localPosition = MapTapView.WorldToCanvasPosition(this._canvasRectTransform,
                this.MapAuctionInstance.Camera, participant.transform.position + new Vector3(0f, 60, 0));

            // Roughly half of quips show an emoji and the rest a translated line.
            var isEmoji = UnityEngine.Random.Range(0.0f, 1f) <= 0.5f;
            if (isEmoji)
            {
                quipBubble.SetRandomEmoji(userAuctionNpc.IsQuipReal);
            }
            else
            {
                // The integer Range excludes its upper bound, so the text index is 1 to 4.
                var textIndex = UnityEngine.Random.Range(1, 5);
                var translateKey = userAuctionNpc.IsQuipReal
                    ? $"AuctionQuipRealDialog_{textIndex}"
                    : $"AuctionQuipFakeDialog_{textIndex}";
                quipBubble.SetText(TranslationService.GetTranslatedText(translateKey));
            }

            // With two quips already active, this one runs 3 + 2 × 1.5 = 6 s; the count is
            // decremented when it finishes.
            quipBubble.PlayAnimation(this.OnQuipAnimationFinished, 3 + this._activeQuipCount * 1.5f);
            this._activeQuipCount++;
        }

        /// <summary>
        /// Visible with canSkip shows the On button; visible without it shows Off; not visible
        /// hides both.
        /// </summary>
        private void SetSkipButtonEnabled(bool isVisibile, bool canSkip)
        {
            this.BtnSkipOn.gameObject.SetActive(isVisibile && canSkip);
            this.BtnSkipOff.gameObject.SetActive(isVisibile && !canSkip);
        }

        private void OnQuipAnimationFinished(LORVAFEN.UI.QuipBubble bubble)
        {
            // Returns the bubble to the cache for the next OnShowQuipBubble.
            this.CacheManager.CacheGameObject(QuipBubbleCacheKey, bubble.gameObject);
            this._activeQuipCount--;
        }

        // Viewable Input
        public void OnPauseClicked()
        {
            // Pauses first; confirming leaves the auction, declining resumes it.
            this.AuctionController.SetPause(true);
            this.ViewManager.ShowConfirmPopup(TranslationService.GetTranslatedText("UI_AuctionSkip_Title"),
                TranslationService.GetTranslatedText("UI_AuctionSkip_Desc"), Character.WilfredCharacterId, new List<Popup.CallBackIndex>()
                {
                    Popup.CallBackIndex.No, Popup.CallBackIndex.OK
                }, null, null, 0, index =>
                {
                    if (index == Popup.CallBackIndex.OK)
                    {
                        // Marked before FinishAuction so a later photo-popup callback does not
                        // restart the auction.
                        _isLeavingAuction = true;
                        this.AuctionController.FinishAuction();
                        SoundManager.Stop("VOX_babble_1");
                        SoundManager.Stop("VOX_babble_2");
                        // Stops the dialogue and voice so nothing keeps talking after leaving.
                        if (_seq != null && _seq.IsPlaying())
                        {
                            _seq.Rewind();
                            _seq.Kill();                
                        }
                    }
                    else
                        this.AuctionController.SetPause(false);
                }, "StandIdleFront");
        }

        public void OnBidClicked()
        {
            this.AuctionController.OnBidClicked();
        }

        public void OnSkipOnClicked()
        {
            var title = TranslationService.GetTranslatedText("UI_AuctionSkipPopup_Title");
            var description = TranslationService.GetTranslatedText("UI_AuctionSkipPopup_Dialogue");

            // Remembers the earlier pause state so closing the popup restores it rather than
            // always unpausing.
            var wasPaused = this.AuctionController.IsPaused;
            this.AuctionController.SetPause(true);

            this.ViewManager.ShowConfirmPopup(title, description, Character.WilfredCharacterId, new List<Popup.CallBackIndex>()
            {
                Popup.CallBackIndex.No,
                Popup.CallBackIndex.Yes
            }, null, null, 0, index =>
            {
                // The pause state is restored before the skip runs, whichever button was pressed.
                this.AuctionController.SetPause(wasPaused);
                if (index == Popup.CallBackIndex.Yes)
                    this.AuctionController.OnSkipClicked();
            }, "StandIdleFront");
        }

        public void OnSkipOffClicked()
        {
        }

        /// <summary>
        /// Also used as the artifact photo popup's close callback in OnEnterView.
        /// </summary>
        public void OnStartAuctionClicked()
        {
            this.AuctionController.OnAuctionStartClicked();
            SoundManager.Play("LORVAFEN_SFX_GENERAL_OpenPanel");
        }

        public void OnAuctionSkill1Clicked()
        {
        }

        public void OnNextPreviewClicked()
        {
            this.AuctionPreviewController.OnNextPreviewClicked();
        }

        public void OnPreviousPreviewClicked()
        {
            this.AuctionPreviewController.OnPreviousPreviewClicked();
        }

        /// <summary>
        /// Refreshed every frame; the cast truncates, so 12.9 remaining shows as 12.
        /// </summary>
        public void Update()
        {
            this.TextPreviewRemainTime.text =
                $"Time Left: {Converters.ShortTimeText((int) AuctionPreviewController.PreviewRemainTime)}";
        }

        /// <summary>
        /// Moves the bar 240 units below its stored shown Y, taking 0.5 s when animated and zero
        /// duration otherwise.
        /// </summary>
        public void HideBottomBar(bool isAnimate)
        {
            BottomBar.DOLocalMoveY(_bottomBarY - 240f, isAnimate ? 0.5f: 0f);
        }
        /// <summary>
        /// Returns the bar to the Y captured on first entry.
        /// </summary>
        public void ShowBottomBar(bool isAnimate)
        {
            BottomBar.DOLocalMoveY(_bottomBarY, isAnimate ? 0.5f : 0f);
        }
    }
}
