/*
 * Base class for popups. OnEnterView takes a view-manager callback, a caller callback and a
 * backdrop flag out of the parameters, sets the backdrop's alpha, then hands the same parameters
 * to the subclass's ShowPopup. ClosePopup passes the answer, the caller callback and the popup to
 * the view-manager callback, which decides what happens next.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using DG.Tweening;
using Melsatra;
using LORVAFEN.Controllers;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public abstract class Popup : DefaultView
    {
        #region Const

        public const string PopupToViewManagerCBKey = "popup_to_viewmanager";
        public const string RealCBKey = "real_call_back_key";
        public const string ShowBlockKey = "show_block";
        public const string TitleKey = "title_key";
        public const string DescKey = "desc_key";
        #endregion
        
        #region Callback Index

        /// <summary>
        /// Answer values a subclass passes to ClosePopup to tell the caller how the popup ended.
        /// </summary>
        public enum CallBackIndex
        {
            None,
            OK,
            Yes,
            No,
            Video,
            Recover,
        }

        #endregion

        #region UI Variables

        public Image ImageBlock;
        
        #endregion
        
        #region Private Variables

        /// <summary>
        /// The view-manager callback receives the answer, the caller's callback and this popup;
        /// both fields are set fresh on each entry.
        /// </summary>
        private Action<CallBackIndex, Action<CallBackIndex>, Popup> _toViewManagerCB;
        private Action<CallBackIndex> _realCB;

        #endregion
        
        #region Override Methods

        public abstract void ShowPopup(Dictionary<string, object> param);

        public override void OnEnterView(Dictionary<string, object> param = null)
        {
            base.OnEnterView(param);
            // Cleared first so callbacks from a previous opening are never reused when the new
            // parameters leave them out.
            _toViewManagerCB = null;
            _realCB = null;
            if (param != null && param.ContainsKey(PopupToViewManagerCBKey))
            {
                _toViewManagerCB = (Action<CallBackIndex, Action<CallBackIndex>, Popup>)param[PopupToViewManagerCBKey];
            }
            if(param != null && param.ContainsKey(RealCBKey))
            {
                _realCB = (Action<CallBackIndex>)param[RealCBKey];
            }
            if (param != null && param.ContainsKey(ShowBlockKey))
            {
                // The value must be a boxed bool; when the key is absent the backdrop is made
                // transparent.
                ShowBlock((bool)param[ShowBlockKey]);
            }else
            {
                ShowBlock(false);
            }
            ShowPopup(param);
        }

        protected void ShowBlock(bool show)
        {
            if (show)
            {
                // Only the alpha changes: 0.3 dims the screen behind the popup, while 0 leaves the
                // image in place but invisible.
                ImageBlock.color = new Color(ImageBlock.color.r, ImageBlock.color.g, ImageBlock.color.b, 0.3f);
            }
            else
            {
                ImageBlock.color = new Color(ImageBlock.color.r, ImageBlock.color.g, ImageBlock.color.b, 0);
            }
        }
        
        public override void OnLeaveView()
        {
            base.OnLeaveView();
        }
        
        #endregion
        
        #region Methods

        protected void ClosePopup(CallBackIndex ans = CallBackIndex.None)
        {
            // Both fields are copied and cleared before the call. A second ClosePopup then finds
            // nulls and does nothing, and if the callback reopens this popup, the new callbacks
            // set by OnEnterView are not wiped afterwards.
            var toViewManagerCB = _toViewManagerCB;
            var realCB = _realCB;
            _toViewManagerCB = null;
            _realCB = null;
            // Without a view-manager callback, the caller's callback is never invoked either.
            if (toViewManagerCB != null)
            {
                toViewManagerCB(ans, realCB, this);
            }
        }

        #endregion
    }
}
