/*
 * Guides the player through the auction's artifact preview and first bid, layered on the base
 * tooltip flow. ShowPopup caches the current auction, resets the one-shot funnel flags, subscribes
 * OnAuctionStateChanged to the controller's state trigger and opens the preview dialogue at end of
 * frame. State changes drive a looping finger swipe hint, and drag detector swipes step between
 * previews. Taps on the target become a fake-item dialogue, a forwarded start of the real auction,
 * or a forwarded forced bid, while Update pauses the auction near the end of bidding so the player
 * must bid.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;

namespace LORVAFEN.Views
{
    public class TutorialAuctionPreviewArtTooltipPopup : TutorialTooltipPopup
    {
        /// <summary>
        /// Dialogue set ids passed to ViewManager: 26 opens the forced bid window, 28 starts the
        /// preview tutorial, 23 answers a tap on a fake item.
        /// </summary>
        private const int BidDialogueId = 26;
        private const int AuctionPrviewArtDialogueId = 28;
        private const int IntroFakeDialogueId = 23;

        /// <summary>
        /// The finger fades in at FingerEndPos and slides to FingerStartPos as a swipe hint;
        /// DragDetector reports real swipes to OnSwipeCallback.
        /// </summary>
        public Image ImageFingerIcon;
        public Transform FingerStartPos;
        public Transform FingerEndPos;
        public UIDragDetector DragDetector;

        private IUserMapAuction _currentAuction;
        /// <summary>
        /// Set while the forced bid tooltip is up so Update does not pause and reopen the dialogue
        /// every frame; cleared when the player taps bid, so being outbid again near the end
        /// reopens it.
        /// </summary>
        private bool _isAuctionBidTooltipActive;
        /// <summary>
        /// Turned on by the Bidding state; gates both the Update check and the bid branch of
        /// OnTargetButtonClicked.
        /// </summary>
        private bool _isForceUserBid;
        /// <summary>
        /// One-shot flags, reset in ShowPopup, so each funnel event is tracked at most once per
        /// showing.
        /// </summary>
        private bool _firstBid;
        private bool _firstSwipe;
        private bool _firstChooseFake;
        private bool _firstStartAuction;

        private DG.Tweening.Sequence _seq;

        protected IAuctionController AuctionController { get; set; }
        protected IAuctionPreviewController AuctionPreviewController { get; set; }

        public override void Init()
        {
            base.Init();
            AuctionController = GameLogicController.Instance.AuctionController;
            AuctionPreviewController = GameLogicController.Instance.AuctionPreviewController;
            DragDetector.Init(OnSwipeCallback);
            ImageFingerIcon.color = LORVAFENEffect.ZeroAlpha;
            TooltipContainer.gameObject.SetActive(false);
        }

        public override void ShowPopup(System.Collections.Generic.Dictionary<string, object> param)
        {
            base.ShowPopup(param);
            _currentAuction = AuctionController.GetCurrentAuction();
            _firstBid = true;
            _firstSwipe = true;
            _firstChooseFake = true;
            _firstStartAuction = true;
            // Must come after base.ShowPopup, which clears disposables first and would otherwise
            // drop this subscription; OnLeaveView disposes it.
            AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe<IAuctionController, AuctionState>(AuctionController, () => AuctionController.TriggerAuctionStateChanged, OnAuctionStateChanged));
            StartCoroutine(DelayStartDialogue());
        }

        /// <summary>
        /// The dialogue opens a frame later at end of frame; its callback stops the finger loop
        /// where it stands and tells the preview controller the tutorial dialogue is done.
        /// </summary>
        private System.Collections.IEnumerator DelayStartDialogue()
        {
            yield return new WaitForEndOfFrame();
            ViewManager.ShowTutorialDialoguePopup(AuctionPrviewArtDialogueId, TutorialFlag.Auction, (index) =>
            {
                if (_seq != null && _seq.IsPlaying())
                {
                    _seq.Kill(false);
                }
                AuctionPreviewController.OnTutorialDialogueFinished();
            });
        }

        /// <summary>
        /// In PreviewArtifact a fake item only shows the fake dialogue and never invokes the
        /// target, so the player stays in the preview; a real item forwards the tap and loads the
        /// next tooltip while _currentIndex is below _tooltipCount, and unlike the base class does
        /// not close after the last one. Outside preview, taps are forwarded only during forced
        /// bidding when a bid is allowed; otherwise they are ignored.
        /// </summary>
        public override void OnTargetButtonClicked()
        {
            if (_onClickCb != null)
            {
                if (_currentAuction.State == AuctionState.PreviewArtifact)
                {
                    if (_currentAuction.CurrentItem.IsFake)
                    {
                        if (_tutorialFlag == TutorialFlag.Auction && _firstChooseFake)
                        {
                            _firstChooseFake = false;
                            TrackEventService.TrackEvent("funnel_a_tutorial_016b_startfakeauction", StatService.SessionCount.ToString());
                        }
                        ViewManager.ShowDialoguePopup(IntroFakeDialogueId, (index) => { });
                    }
                    else
                    {
                        if (_tutorialFlag == TutorialFlag.Auction && _firstStartAuction)
                        {
                            _firstStartAuction = false;
                            TrackEventService.TrackEvent("funnel_a_tutorial_016d_startrealauction", StatService.SessionCount.ToString());
                        }

                        _onClickCb.Invoke();
                        _currentIndex++;
                        if (_currentIndex < _tooltipCount)
                        {
                            CheckLoadTooltip(_tutorialFlag, _currentIndex);
                        }
                    }
                }
                else if (AuctionController.CanPlaceBid && _isForceUserBid)
                {
                    _onClickCb.Invoke();
                    if (_tutorialFlag == TutorialFlag.Auction && _firstBid)
                    {
                        _firstBid = false;
                        TrackEventService.TrackEvent("funnel_a_tutorial_017_tapbid", StatService.SessionCount.ToString());
                    }
                    TooltipContainer.gameObject.SetActive(false);
                    _isAuctionBidTooltipActive = false;
                    AuctionController.SetPause(false);
                }
            }
        }

        public void Update()
        {
            // Fires when the player is not the highest bidder and at most 0.33 remains, e.g.
            // RemainTime 0.3 after being outbid: the auction pauses, dialogue 26 opens, and the
            // tooltip appears only once it closes.
            if (_isForceUserBid && !_isAuctionBidTooltipActive && !_currentAuction.IsPlayerHighestBid && _currentAuction.RemainTime <= 0.33f)
            {
                _isAuctionBidTooltipActive = true;
                AuctionController.SetPause(true);
                ViewManager.ShowDialoguePopup(BidDialogueId, (index) =>
                {
                    TooltipContainer.gameObject.SetActive(true);
                });
            }
        }

        public void OnAuctionStateChanged()
        {
            switch (AuctionController.TriggerAuctionStateChanged)
            {
                case AuctionState.Bidding:
                    _isForceUserBid = true;
                    break;
                case AuctionState.Leave:
                    ClosePopup(CallBackIndex.None);
                    break;
                // A curtain closing means a swipe took effect, so the hint fades out and the first
                // swipe is tracked once.
                case AuctionState.PreviewPrevCurtainClose:
                case AuctionState.PreviewNextCurtainClose:
                    StopFingerSwipeAnimation();
                    if (_tutorialFlag == TutorialFlag.Auction && _firstSwipe)
                    {
                        _firstSwipe = false;
                        TrackEventService.TrackEvent("funnel_a_tutorial_016c_swipetochoose", StatService.SessionCount.ToString());
                    }
                    break;
                // A new preview has settled: swiping is re-enabled, the finger stays visible only
                // for a fake item and the tooltip hides; until the first swipe,
                // PlayFingerSwipeAnimation shows the finger again whatever the item.
                case AuctionState.PreviewArtifact:
                    DragDetector.SetIsAnimating(false);
                    ImageFingerIcon.gameObject.SetActive(_currentAuction.CurrentItem.IsFake);
                    TooltipContainer.gameObject.SetActive(false);

                    if (_firstSwipe)
                    {
                        PlayFingerSwipeAnimation();
                    }

                    break;
            }
        }

        /// <summary>
        /// The base handler may load and show a newly registered tooltip; hiding the container here
        /// keeps it hidden until a dialogue callback reveals it.
        /// </summary>
        protected override void OnTutorialTipRegistered()
        {
            base.OnTutorialTipRegistered();
            TooltipContainer.gameObject.SetActive(false);
        }

        public override void OnLeaveView()
        {
            base.OnLeaveView();
            ClearDisposables();
            _currentAuction = null;
        }

        /// <summary>
        /// Negative direction moves to the next preview, positive to the previous, both bounded:
        /// with 3 previews at index 2 a negative swipe does nothing. The detector stays marked
        /// animating until PreviewArtifact clears it.
        /// </summary>
        public void OnSwipeCallback(float direction)
        {
            if (direction < 0 && AuctionPreviewController.CurrentPreviewIndex < AuctionPreviewController.TotalPreviewCount - 1)
            {
                DragDetector.SetIsAnimating(true);
                AuctionPreviewController.OnNextPreviewClicked();
            }
            else if (direction > 0 && AuctionPreviewController.CurrentPreviewIndex > 0)
            {
                DragDetector.SetIsAnimating(true);
                AuctionPreviewController.OnPreviousPreviewClicked();
            }
        }

        private void PlayFingerSwipeAnimation()
        {
            if (_seq != null && _seq.IsPlaying())
            {
                _seq.Rewind(true);
                _seq.Kill(false);
            }
            _seq = DG.Tweening.DOTween.Sequence();
            // One loop lasts about 2 s: instant hide and jump to FingerEndPos, fade in 0.3 s, wait
            // 0.1 s, slide to FingerStartPos over 1 s, wait 0.3 s, fade out 0.3 s; SetLoops(-1)
            // repeats it until killed.
            _seq.Append(ImageFingerIcon.DOFade(0, 0));
            _seq.Append(ImageFingerIcon.transform.DOLocalMove(FingerEndPos.transform.localPosition, 0));
            _seq.AppendInterval(0.00001f);
            _seq.Append(ImageFingerIcon.DOFade(1f, 0.3f));
            _seq.AppendInterval(0.1f);
            _seq.Append(ImageFingerIcon.transform.DOLocalMove(FingerStartPos.transform.localPosition, 1f));
            _seq.AppendInterval(0.3f);
            _seq.Append(ImageFingerIcon.DOFade(0f, 0.3f));
            _seq.SetLoops(-1);
            _seq.Play();
            ImageFingerIcon.gameObject.SetActive(true);
        }

        private void StopFingerSwipeAnimation()
        {
            // Stops the loop where it stands and fades the finger out over 0.3 s from its current
            // alpha; this short fade becomes the new _seq.
            if (_seq != null && _seq.IsPlaying())
            {
                _seq.Kill(false);
            }
            _seq = DG.Tweening.DOTween.Sequence();
            _seq.Append(ImageFingerIcon.DOFade(0f, 0.3f));
            _seq.Play();
        }
    }
}
