/*
 * Has no visible content of its own. On show it asks SwipeController to pan the museum to a target
 * block over a given time, optionally decelerating. When the pan reports completion, it closes the
 * popup and, if both tutorial keys were given, passes the tutorial flag to the supplied callback.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.Service;
using UnityEngine;

namespace LORVAFEN.Views
{
    public class PanMuseumPopup : Popup
    {
        #region Const

        /// <summary>
        /// Values must be boxed as exactly int, TutorialFlag, Action&lt;TutorialFlag&gt;, float and
        /// bool; for example, a pan time boxed as a double fails the cast.
        /// </summary>
        public const string TargetBlockKey = "block";
        public const string TutorialFlagKey = "tutorial_flag";
        public const string TutorialCbKey = "tutorial_cb";
        public const string PanTimeKey = "pan_time";
        public const string IsDecelerateKey = "is_decelerate";

        #endregion

        #region Properties

        private ISwipeController SwipeController { get; set; }

        #endregion

        #region Private Variable

        private TutorialFlag _tutorialFlag;
        private Action<TutorialFlag> _onTutorialFinishCb;
        private int _targetBlockId;
        private float _panTime;
        private bool _isDecelerate;

        #endregion
        
        #region Override Methods

        public override void Init()
        {
            base.Init();
            
            // Assign Reference
            SwipeController = GameLogicController.Instance.SwipeController;
        }

        public override void ShowPopup(Dictionary<string, object> param)
        {
            // With null parameters no pan starts, so nothing here ever closes the popup.
            if (param != null)
            {
                // Check if it's a tutorial pop-up
                if (param.ContainsKey(TutorialFlagKey) && param.ContainsKey(TutorialCbKey))
                {
                    _tutorialFlag = (TutorialFlag) param[TutorialFlagKey];
                    _onTutorialFinishCb = (Action<TutorialFlag>)param[TutorialCbKey];
                }
                else
                {
                    // Resetting both fields stops a callback from an earlier tutorial showing from
                    // firing on a plain pan.
                    _onTutorialFinishCb = null;
                    _tutorialFlag = TutorialFlag.None;
                }

                if (param.ContainsKey(TargetBlockKey))
                {
                    // Without this key the target keeps its value from the previous showing, or 0
                    // on first use.
                    _targetBlockId = (int) param[TargetBlockKey];
                }
                
                if(param.ContainsKey(PanTimeKey))
                    _panTime = (float) param[PanTimeKey];
                else
                    _panTime = 0;
                
                if(param.ContainsKey(IsDecelerateKey))
                    _isDecelerate = (bool) param[IsDecelerateKey];
                else
                    _isDecelerate = false;
                
                // The completion lambda reads _tutorialFlag when the pan ends, not when the pan is
                // requested.
                SwipeController.PlayPanAnimation(_targetBlockId, _panTime, () => ClosePopup(_tutorialFlag), _isDecelerate);
            }
        }
    
        /// <summary>
        /// The tutorial callback runs before the base close, so the tutorial step sees the flag
        /// before the view manager handles the close.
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
