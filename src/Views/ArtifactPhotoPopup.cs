/*
 * Displays one artifact's photo during the auction preview, with its name, two trend icons, the
 * rendered model, page arrows and a countdown. ShowPopup reads the artifact id and the fake flag
 * from its parameters and resets the arrows, the photo offset and the black fade overlay. It then
 * subscribes OnStateChanged to the auction state, and that handler drives the rest. On
 * PreviewArtifact it slides the photo up and starts the preview timer. The curtain states swipe an
 * effect image in and out, and Bidding or Leave close the popup. Init must run before ShowPopup
 * because it caches the controllers and the base positions.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra;
using DG.Tweening;
using LORVAFEN.Controllers;
using LORVAFEN.UI;
using LORVAFEN.UI.Utils;
using UnityEngine;
using UnityEngine.UI;
using LORVAFEN.Models;

namespace LORVAFEN.Views
{
    public class ArtifactPhotoPopup : Popup
    {
        public const string ArtifactIdKey = "artifact_id";
        public const string IsFakeKey = "is_fake";

        public Text TextName;
        public TrendIcon Trend1;
        public TrendIcon Trend2;

        public Button BtnArrowLeft;
        public Button BtnArrowRight;

        public UIAnimationClip UIAnimation;

        public UIButton BtnStartAuction;

        public Text TextPreviewText;
        public Image ImageSwipeEffect;
        public UIDragDetector DragDetector;

        public Text TextPreviewRemainTime;
        public Text TextPreviewRemainTimeRed;
        public Image ImagePreviewPhotoBg;
        public Image ImagePreviewTimeBg;

        public Image ImageInfinityIcon;

        public Image ImageOpenEffect;
        
        /// <summary>
        /// Whole seconds at or below this value switch the countdown to the red text. For example,
        /// 10 is shown red and 11 is shown normal.
        /// </summary>
        const int PreviewTextRedThreshold = 10;

        IArtifactController ArtifactController { get; set; }
        IMapObjectRenderController MapObjectRenderController { get; set; }
        IAuctionPreviewController AuctionPreviewController { get; set; }
        IAuctionController AuctionContoller { get; set; }

        int _artifactId;

        IUserArtifact _userArtifact;
        bool _isFake;

        Sequence _seq;
        Sequence _ArrowSeq;

        public override void Init()
        {
            ArtifactController = GameLogicController.Instance.ArtifactController;
            MapObjectRenderController = GameLogicController.Instance.MapObjectRenderController;
            AuctionPreviewController = GameLogicController.Instance.AuctionPreviewController;
            AuctionContoller = GameLogicController.Instance.AuctionController;

            // The centre X is read once from the layout. ShowPopup derives the left and right
            // off-screen positions from it and the image width.
            _swipeCenterX = ImageSwipeEffect.rectTransform.localPosition.x;
            ImageSwipeEffect.gameObject.SetActive(false);

            DragDetector.Init(OnSwipeDetected);

            // This is the resting Y of the photo. ShowPopup pushes the photo 560 units below it,
            // and the PreviewArtifact state slides it back.
            _photoPosY = ImagePreviewPhotoBg.transform.localPosition.y;
        }

        public override void ShowPopup(Dictionary<string, object> param)
        {
            // Both keys are required. A missing key throws KeyNotFoundException, and a value of
            // another type throws InvalidCastException.
            _artifactId = (int)param[ArtifactIdKey];
            _isFake = (bool)param[IsFakeKey];

            _userArtifact = ArtifactController.GetUserArtifact(_artifactId);

            TextName.text = TranslationService.GetTranslatedText(string.Format("Artifact_{0}", _userArtifact.Id));
            Trend1.SetTrend(_userArtifact.Trend1);
            Trend2.SetTrend(_userArtifact.Trend2);

            MapObjectRenderController.SetArtifact(_userArtifact, true, true, true);

            if (_isFake)
            {
                // A fake adds the "Fake" part on top of the artifact just rendered.
                MapObjectRenderController.LoadPart("Fake");
            }

            UpdateTranslateText();

            UIAnimation.PlayShowAnimation();


            ClearDisposables();

            // OnStateChanged runs against the auction state. The returned handle is kept with the
            // popup's disposables.
            AddDisposable(AuctionContoller.Subscribe(() => AuctionContoller.TriggerAuctionStateChanged,
                OnStateChanged));

            // With a centre of 0 and a width of 800, the effect parks at -800 or 800, fully beside
            // the visible area.
            _swipeLeftX = _swipeCenterX - ImageSwipeEffect.rectTransform.GetWidth();
            _swipeRightX = _swipeCenterX + ImageSwipeEffect.rectTransform.GetWidth();

            // The arrows and the page text stay hidden here. UpdateArrowButtons reveals the arrows
            // once the preview state arrives.
            BtnArrowLeft.gameObject.SetActive(false);
            BtnArrowRight.gameObject.SetActive(false);
            TextPreviewText.gameObject.SetActive(false);

            // Rewinding first puts both arrows back at their start X before the old loop is
            // killed. Without it, the new tween would start from an offset position, and the
            // arrows would drift a little each time the popup is shown.
            if (_ArrowSeq != null && _ArrowSeq.IsPlaying())
            {
                _ArrowSeq.Rewind();
                _ArrowSeq.Kill();
            }
            _ArrowSeq = DOTween.Sequence();
            // Each arrow moves 5 units outward over 0.5 s. The -1 loop count with Yoyo makes them
            // bounce back and forth until the sequence is killed.
            _ArrowSeq.Insert(0, BtnArrowLeft.gameObject.transform.DOLocalMoveX(BtnArrowLeft.transform.localPosition.x - 5.0f, 0.5f).SetEase(Ease.Linear));
            _ArrowSeq.Insert(0, BtnArrowRight.gameObject.transform.DOLocalMoveX(BtnArrowRight.transform.localPosition.x + 5.0f, 0.5f).SetEase(Ease.Linear));
            _ArrowSeq.SetLoops(-1, LoopType.Yoyo);
            _ArrowSeq.Play();

            DragDetector.SetIsAnimating(false);

            // Resetting this lets the next PreviewArtifact state play the slide-in again.
            _isPhotoVisible = false;

            // The photo starts 560 units low. For example, a resting Y of 40 places it at -520.
            Vector3 localPos = ImagePreviewPhotoBg.transform.localPosition;
            localPos.y = _photoPosY - 560.0f;
            ImagePreviewPhotoBg.transform.localPosition = localPos;

            ImagePreviewTimeBg.gameObject.SetActive(AuctionPreviewController.IsTimerEnabled);

            ImageInfinityIcon.gameObject.SetActive(AuctionPreviewController.IsTutorial);

            TextPreviewRemainTime.gameObject.SetActive(false);
            TextPreviewRemainTimeRed.gameObject.SetActive(false);

            // The overlay starts opaque black, fades to transparent over 1.5 s, and is then
            // deactivated.
            ImageOpenEffect.gameObject.SetActive(true);
            ImageOpenEffect.color = Color.black;

            Sequence seq = DOTween.Sequence();
            seq.Append(ImageOpenEffect.DOFade(0.0f, 1.5f));
            seq.OnComplete(()=> 
            {
                ImageOpenEffect.gameObject.SetActive(false);
            });
            seq.Play();
        }

        float _swipeCenterX;
        float _swipeLeftX;
        float _swipeRightX;
        float _photoPosY;

        bool _isPhotoVisible = false;

        public void OnStateChanged()
        {
            // The handler reads the current state and sets the start-auction button for each case.
            // The preview and switch states also refresh the arrows.
            switch (AuctionContoller.TriggerAuctionStateChanged)
            {
                case AuctionState.PreviewArtifact:
                    // The page number is 1-based. A preview index of 2 out of 5 fills in "3" and
                    // "5".
                    TextPreviewText.text = TranslationService.GetTranslatedText("UI_Auction_PageNumber")
                        .Replace("[CurrentPage]", (AuctionPreviewController.CurrentPreviewIndex + 1).ToString())
                        .Replace("[TotalPage]", AuctionPreviewController.TotalPreviewCount.ToString());

                    BtnStartAuction.SetButtonState(true, UIConfig.UIButtonColor.Green);

                    UpdateArrowButtons();
                    // Only the first PreviewArtifact after ShowPopup slides the photo in. Later
                    // ones only refresh the text, the button and the arrows.
                    if (!_isPhotoVisible)
                    {
                        _isPhotoVisible = true;

                        // Kill(true) completes the running sequence, so its end positions and
                        // callbacks apply before the sequence is replaced. The same guard opens
                        // both transition methods.
                        if (_seq != null && _seq.IsPlaying())
                        {
                            _seq.Kill(true);
                        }
                        _seq = DOTween.Sequence();
                        _seq.Append(ImagePreviewPhotoBg.rectTransform.DOLocalMoveY(_photoPosY, 0.33f).SetEase(Ease.Linear));
                        // A one-second hold follows the 0.33 s slide, and only then does the
                        // preview timer begin.
                        _seq.AppendInterval(1.0f);
                        _seq.OnComplete(() =>
                        {
                            AuctionPreviewController.BeginPreviewTimer();
                        });
                    }
                    break;
                case AuctionState.SwitchNextPreview:
                case AuctionState.SwitchPreviousPreview:
                    UpdateArrowButtons();
                    break;
                case AuctionState.Bidding:
                    ClosePopup();

                    // The popup is closed, and the page text and the button are reset for the
                    // bidding phase.
                    TextPreviewText.text = string.Empty;
                    BtnStartAuction.SetButtonState(false, UIConfig.UIButtonColor.Green);
                    break;
                // Each switch plays in two halves. Curtain close brings the swipe image to the
                // centre, and curtain open sends it off the opposite side.
                case AuctionState.PreviewNextCurtainClose:
                    BtnStartAuction.SetButtonState(false, UIConfig.UIButtonColor.Grey);
                    PlayTransitionToCenter(true);
                    break;
                case AuctionState.PreviewPrevCurtainClose:
                    BtnStartAuction.SetButtonState(false, UIConfig.UIButtonColor.Grey);
                    PlayTransitionToCenter(false);
                    break;
                case AuctionState.PreviewNextCurtainOpen:
                    BtnStartAuction.SetButtonState(false, UIConfig.UIButtonColor.Grey);
                    PlayTransitionToExit(true);
                    break;
                case AuctionState.PreviewPrevCurtainOpen:
                    BtnStartAuction.SetButtonState(false, UIConfig.UIButtonColor.Grey);
                    PlayTransitionToExit(false);
                    break;
                case AuctionState.Leave:
                    ClosePopup();
                    break;
                default:
                    BtnStartAuction.SetButtonState(false, UIConfig.UIButtonColor.Grey);
                    break;
            }
        }

        /// <summary>
        /// The swipe image enters from the right for "next" and from the left for "previous". The
        /// zero-length move snaps it to that side while it is hidden. The callback then shows it,
        /// and the tiny interval keeps the snap apart from the slide, which takes
        /// PreviewAnimationHalfLength.
        /// </summary>
        void PlayTransitionToCenter(bool isNext)
        {
            if (_seq != null && _seq.IsPlaying())
            {
                _seq.Kill(true);
            }
            _seq = DOTween.Sequence();
            ImageSwipeEffect.gameObject.SetActive(false);
            _seq.Append(ImageSwipeEffect.rectTransform.DOLocalMoveX(isNext ? _swipeRightX : _swipeLeftX, 0.0f));
            _seq.AppendCallback(()=> 
            {
                ImageSwipeEffect.gameObject.SetActive(true);
            });
            _seq.AppendInterval(0.00001f);
            _seq.Append(ImageSwipeEffect.rectTransform.DOLocalMoveX(_swipeCenterX, AuctionPreviewController.PreviewAnimationHalfLength)
                .SetEase(Ease.Linear));
            _seq.Play();
        }

        /// <summary>
        /// The swipe image leaves to the left for "next" and to the right for "previous". Finishing
        /// clears the animating flag that OnSwipeDetected set, so a new swipe is accepted only
        /// after the whole transition.
        /// </summary>
        public void PlayTransitionToExit(bool isNext)
        {
            if (_seq != null && _seq.IsPlaying())
            {
                _seq.Kill(true);
            }
            _seq = DOTween.Sequence();
            _seq.Append(ImageSwipeEffect.rectTransform.DOLocalMoveX(isNext ? _swipeLeftX : _swipeRightX, AuctionPreviewController.PreviewAnimationHalfLength)
                .SetEase(Ease.Linear));
            _seq.OnComplete(()=> 
            {
                DragDetector.SetIsAnimating(false);
            });
            _seq.Play();
        }

        public void OnCrossButtonClicked()
        {
            // Clicks are ignored while the show or hide animation runs. After hiding, the rendered
            // artifact is cleared before the popup closes.
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            UIAnimation.PlayHideAnimation(() =>
            {
                MapObjectRenderController.SetArtifact(null, false, false, false);
                ClosePopup();
            });
        }

        public override void Back()
        {
            base.Back();
            OnCrossButtonClicked();
        }

        public void OnStartAuctionClicked()
        {
            ClosePopup();
        }

        public void OnLeftArrowClicked()
        {
            // The arrows reuse the swipe path. A positive direction means the previous preview and
            // a negative one means the next.
            OnSwipeDetected(1);
        }

        public void OnRightArrowClicked()
        {
            OnSwipeDetected(-1);
        }

        /// <summary>
        /// Each move is bounds-checked. At index 4 of 5, a negative direction does nothing, and a
        /// direction of 0 never moves. The drag detector is marked busy only when the controller
        /// accepts the switch.
        /// </summary>
        public void OnSwipeDetected(float direction)
        {
            if (direction < 0.0 && AuctionPreviewController.CurrentPreviewIndex < AuctionPreviewController.TotalPreviewCount - 1)
            {
                if (AuctionPreviewController.OnNextPreviewClicked())
                {
                    DragDetector.SetIsAnimating(true);
                }
            }
            else if (direction > 0.0 && AuctionPreviewController.CurrentPreviewIndex > 0)
            {
                if (AuctionPreviewController.OnPreviousPreviewClicked())
                {
                    DragDetector.SetIsAnimating(true);
                }
            }
        }

        /// <summary>
        /// With a single preview, both arrows are hidden. On the last page, only the left arrow
        /// shows.
        /// </summary>
        public void UpdateArrowButtons()
        {
            bool showLeftArrow = AuctionPreviewController.CurrentPreviewIndex > 0;
            bool showRightArrow = AuctionPreviewController.CurrentPreviewIndex < AuctionPreviewController.TotalPreviewCount - 1;

            BtnArrowLeft.gameObject.SetActive(showLeftArrow);
            BtnArrowRight.gameObject.SetActive(showRightArrow);
        }

        public void Update()
        {
            // The tutorial shows the infinity icon instead, so the countdown texts are left
            // untouched. Otherwise they are updated every frame.
            if (!AuctionPreviewController.IsTutorial)
            {

                // The time is truncated to whole seconds. 10.9 becomes 10 and shows red, while
                // 11.2 becomes 11 and shows normal.
                int targetRemainTime = (int)AuctionPreviewController.PreviewRemainTime;
                
                TextPreviewRemainTimeRed.gameObject.SetActive(targetRemainTime <= PreviewTextRedThreshold);
                TextPreviewRemainTime.gameObject.SetActive(targetRemainTime > PreviewTextRedThreshold);

                // Both texts get the same string, so the one that is active is always current.
                TextPreviewRemainTimeRed.text = TextPreviewRemainTime.text = string.Format("{0}",
                    Converters.TimerText(targetRemainTime));
            }
        }
    }
}
