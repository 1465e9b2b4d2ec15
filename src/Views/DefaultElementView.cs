/*
 * Base component for list elements. It fetches the translation service, icon atlas and UI config
 * from the game logic controller on first use and caches each one. It also refreshes its
 * translated labels from key and text pairs.
 */
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using Melsatra;
using LORVAFEN.Service;
using UnityEngine;
using UnityEngine.UI;
using LORVAFEN.UI;

namespace LORVAFEN.Views
{
    public class DefaultElementView : DisposableMono
    {
        public TranslateTextObject[] TranslateTextList;

        private ITranslationService _translationService;
        public ITranslationService TranslationService
        {
            get
            {
                // The first read resolves the service and later reads reuse it; the atlas and UI
                // config below work the same way.
                if (_translationService == null)
                {
                    _translationService = GameLogicController.Instance.TranslationService;
                }

                return _translationService;
            }
        }

        private SpriteAtlas _iconAtlas;
        public SpriteAtlas IconAtlas
        {
            get
            {
                if (_iconAtlas == null)
                {
                    _iconAtlas = GameLogicController.Instance.ViewManager.GetIconAtlas();
                }

                return _iconAtlas;
            }
        }

        private UIConfig _uiConfig;
        public UIConfig UIConfig
        {
            get
            {
                if (_uiConfig == null)
                {
                    _uiConfig = GameLogicController.Instance.ViewManager.UIConfig;
                }

                return _uiConfig;
            }
        }

        public virtual void UpdateTranslateText()
        {
            foreach (var translateTextObject in TranslateTextList)
            {
                // Entries with no text component are skipped, and nothing changes while no
                // translation service can be found.
                if (translateTextObject.TranslateText != null && TranslationService != null)
                {
                    translateTextObject.TranslateText.text = TranslationService.GetTranslatedText(translateTextObject.TextKey);
                }
            }
        }
    }
}
