/*
 * Base class for views, giving empty lifecycle hooks, lazily resolved services and a
 * translated-label refresh. SoundManager and CacheManager are read straight off the view manager,
 * so SetViewManager must be called before either is used. The tracking and translation services
 * are resolved on first use unless set beforehand.
 */
using System.Collections.Generic;
using LORVAFEN.Controllers;
using LORVAFEN.Service;
using Melsatra;
using Melsatra.TrackEventService;
using UnityEngine;

namespace LORVAFEN.Views
{
    public class DefaultView : DisposableMono
    {
        /// <summary>
        /// Parameter keys shared by views; DecorationView reads the first one as a boxed bool.
        /// </summary>
        public const string IsPlayShowAnimationKey = "is_play_show_animation";
        public const string IsResetScrollKey = "is_reset_scroll_key";

        private IViewManager _viewManager;

        private ITrackEventService _trackEventService;

        public bool IsDestroyOnLeave { get; protected set; }

        public void SetViewManager(IViewManager viewManager)
        {
            this._viewManager = viewManager;
        }

        protected IViewManager ViewManager
        {
            get
            {
                return _viewManager;
            }
        }

        protected ISoundManager SoundManager
        {
            get
            {
                return _viewManager.SoundManager;
            }
        }

        protected ICacheManager CacheManager
        {
            get
            {
                return _viewManager.CacheManager;
            }
        }

        protected ITrackEventService TrackEventService
        {
            get
            {
                if (_trackEventService == null)
                {
                    // Resolved through SC only when nothing was injected with
                    // SetTrackEventService.
                    _trackEventService = SC.Resolve<ITrackEventService>();
                }

                return _trackEventService;
            }
        }

        public void SetTrackEventService(ITrackEventService tes)
        {
            this._trackEventService = tes;
        }

        //Views TranslationService
        public TranslateTextObject[] TranslateTextList;

        private ITranslationService _translationService;
        public ITranslationService TranslationService
        {
            get
            {
                if (_translationService == null)
                {
                    _translationService = GameLogicController.Instance.TranslationService;
                }

                return _translationService;
            }
        }

        /// <summary>
        /// Empty hooks for subclasses; calling the base versions does nothing.
        /// </summary>
        public virtual void Init()
        {

        }

        public virtual void OnEnterView(Dictionary<string, object> param = null)
        {

        }

        public virtual void OnLeaveView()
        {

        }

        public virtual void Back()
        {

        }

        public virtual void UpdateTranslateText()
        {
            // Same refresh as DefaultElementView: entries without a text component are skipped,
            // and nothing changes while no translation service is found.
            foreach (var translateTextObject in TranslateTextList)
            {
                if (translateTextObject.TranslateText != null && TranslationService != null)
                {
                    translateTextObject.TranslateText.text = TranslationService.GetTranslatedText(translateTextObject.TextKey);
                }
            }
        }

        /// <summary>
        /// The default is never busy; DecorationView overrides this to report its panel animation.
        /// </summary>
        public virtual bool IsBusy()
        {
            return false;
        }
    }
}
