/*
 * Tutorial hint that asks the player to swipe to a target block. On show it subscribes to
 * SwipeController.CurrentIndex and evaluates the current block once at once. Each evaluation
 * either closes the popup when the target is reached or restarts a looping finger tween that
 * points toward the target. Leaving the view drops both this popup's and the swipe view's
 * subscriptions.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Melsatra;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.Service;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace LORVAFEN.Views
{
    public class ScrollTooltipPopup : Popup
    {
        #region Const

        public const string TargetBlockKey = "block";
        public const string TutorialFlagKey = "tutorial_flag";
        public const string TutorialCbKey = "tutorial_cb";
        #endregion

        #region UI Variables

        public UISwipeView UISwipeView;
        public Image ImageFingerIcon;
        public Transform FingerStartPos;
        public Transform FingerEndPos;

        #endregion

        #region Properties

        private ISwipeController SwipeController { get; set; }
        private IStatService StatService { get; set; }
        
        #endregion

        #region Private Variable

        private TutorialFlag _tutorialFlag;
        private Action<TutorialFlag> _onTutorialFinishCb;
        private int _targetBlockId;
        private Sequence _seq;
		#endregion
		
		#region Override Methods

		public override void Init()
        {
            base.Init();
            
            // Assign Reference
            SwipeController = GameLogicController.Instance.SwipeController;
            UISwipeView.Init(SwipeController);
            StatService = GameLogicController.Instance.StatService;
		}

        public override void ShowPopup(Dictionary<string, object> param)
        {
            if (param != null)
            {
				// Check if it's a tutorial pop-up
				if (param.ContainsKey(TutorialFlagKey) && param.ContainsKey(TutorialCbKey))
				{
					// There is no else branch, so when the tutorial keys are absent both fields
					// keep their values from the previous showing.
					_tutorialFlag = (TutorialFlag)param[TutorialFlagKey];
					_onTutorialFinishCb = (Action<TutorialFlag>)param[TutorialCbKey];
				}

				if (param.ContainsKey(TargetBlockKey))
                {
                   _targetBlockId = (int)param[TargetBlockKey];
                }

                // Old subscriptions are cleared first so repeated showings don't stack change
                // handlers.
                ClearDisposables();
                AddDisposable(PropertyWeakSubscription.Subscribe(SwipeController, () => SwipeController.CurrentIndex, OnViewBlockChanged));
				
				// Evaluated once directly, so a popup opened while already on the target block
				// closes straight away.
				OnViewBlockChanged();
            }
        }

        public override void OnLeaveView()
        {
            base.OnLeaveView();
            ClearDisposables();
            UISwipeView.ClearDisposables();
        }

        private void OnViewBlockChanged()
        {
            // Track analytics for first tutorial
            if (_tutorialFlag == TutorialFlag.ScrollToArtifact)
            {
                // Funnel events fire only for the ScrollToArtifact tutorial, on reaching block 1
                // or 2, with the session count as a string.
                if (SwipeController.CurrentIndex == 1)
                    TrackEventService.TrackEvent("funnel_a_tutorial_023_swipeone", StatService.SessionCount.ToString());
                else if (SwipeController.CurrentIndex == 2)
                    TrackEventService.TrackEvent("funnel_a_tutorial_024_swipetwo", StatService.SessionCount.ToString());
            }
            
            if (SwipeController.CurrentIndex == _targetBlockId)
            {
                ClosePopup(_tutorialFlag);
            }
            else
            {
                // The previous finger loop is killed before a new one is built, so only one tween
                // moves the icon.
                if (_seq != null && _seq.IsPlaying())
                    _seq.Kill();
                
                // The direction comes from where the target lies, e.g. current 3 and target 1
                // animates start to end, while current 0 and target 2 animates end to start.
                var startPos = SwipeController.CurrentIndex > _targetBlockId
                    ? FingerStartPos.transform.localPosition
                    : FingerEndPos.transform.localPosition;
                var endPos = SwipeController.CurrentIndex > _targetBlockId
                    ? FingerEndPos.transform.localPosition
                    : FingerStartPos.transform.localPosition;

				_seq = DOTween.Sequence();
				// A zero-duration move snaps the finger to the start, then 0.1 s pause, 1 s slide
				// and 0.5 s pause make a 1.6 s cycle.
				_seq.Append(ImageFingerIcon.transform.DOLocalMove(startPos, 0, false));
                _seq.AppendInterval(0.1f);
                _seq.Append(ImageFingerIcon.transform.DOLocalMove(endPos, 1f, false));
                _seq.AppendInterval(0.5f);
				// The cycle repeats without end until the next block change kills it.
				_seq.SetLoops(-1, LoopType.Restart);
                _seq.Play();
            }
        }

        /// <summary>
        /// The tutorial callback runs before the base close, with the flag taken from the
        /// parameters.
        /// </summary>
        public void ClosePopup(TutorialFlag flag)
        {
            if (_onTutorialFinishCb != null)
            {
                _onTutorialFinishCb(flag);
            }

            base.ClosePopup(CallBackIndex.None);
        }
        #endregion
    }
}
