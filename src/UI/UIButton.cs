/*
 * Sets the look of a standard button. It applies color presets from UIConfig to the frame, base,
 * scratch, highlight and text outlines. It also sets label text with an optional currency icon,
 * shows a cost whose currency picks the color, and switches between a 250-wide and a 360-wide
 * layout. Awake must run before the length methods, because it caches the RectTransform and the
 * optional LayoutElement.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace LORVAFEN.UI {
    [RequireComponent(typeof(Button))]
    public class UIButton : MonoBehaviour {
        public UIConfig UIConfig;
        public CanvasGroup CanvasGroup;
        public Button Button;
        public Image ImageOutline;
        public Image ImageBase;
        public Image ImageHighlight;
        public Image ImageScratch;
        public Text Text;
        public Outline TextOutline;
        public BetterTextOutline BetterTextOutline;
        public Image ImageCurrencyIcon;
        public RectTransform TextArea;
        private SpriteAtlas _iconAtlas;
        private RectTransform _rectTransform;
        private LayoutElement _layoutElement;
        /// <summary>
        /// Loaded from the view manager on first use and cached. Only SetText reads it; SetCost
        /// takes its icons from UIConfig instead.
        /// </summary>
        SpriteAtlas IconAtlas {
            get {
                if (_iconAtlas == null) {
                    _iconAtlas = Controllers.GameLogicController.Instance.ViewManager.GetIconAtlas();
                }
                return _iconAtlas;
            }
        }

        public void Awake() {
            _rectTransform = GetComponent<RectTransform>();
            _layoutElement = GetComponent<LayoutElement>();
        }

        public void SetButtonState(bool isInteractable, UIConfig.UIButtonColor? color = null) {
            Button.interactable = isInteractable;
            if (color != null) {
                SetButtonColor(color.Value);
            }
        }

        public void SetButtonColor(UIConfig.UIButtonColor configName) {
            // Unity's boolean check is false for an unassigned or destroyed UIConfig, and in that
            // case the colors stay unchanged.
            if (UIConfig) {
                foreach (var config in UIConfig.ButtonColorConfigArray) {
                    // The first preset with a matching name wins. If none matches, nothing
                    // changes.
                    if (config.Name == configName) {
                        ImageOutline.color = config.ColorFrame;
                        ImageBase.color = config.ColorBase;
                        ImageScratch.color = config.ColorFrame;
                        ImageHighlight.color = config.ColorHighlight;
                        if (TextOutline != null) {
                            TextOutline.effectColor = config.ColorFrame;
                        }
                        if (BetterTextOutline != null) {
                            BetterTextOutline.effectColor = config.ColorFrame;
                        }
                        break;
                    }
                }
            }
        }

        public void SetText(string text, bool showIcon = false, string icon = null){
            Text.gameObject.SetActive(true);
            Text.text = text;
            // The sprite changes only when both an icon name and an icon image exist. showIcon
            // still controls visibility when no new sprite is given.
            if (icon != null && ImageCurrencyIcon != null) {
                ImageCurrencyIcon.sprite = IconAtlas.GetSprite(icon);
                ImageCurrencyIcon.SetNativeSize();
            }
            if (ImageCurrencyIcon != null) {
                ImageCurrencyIcon.gameObject.SetActive(showIcon);
            }
        }

        public void SetCost(System.String costType, Int64 costValue, System.String overrideText = null) {
            if (ImageCurrencyIcon != null) {
                ImageCurrencyIcon.gameObject.SetActive(true);
                ImageCurrencyIcon.sprite = this.UIConfig.GetCurrencyIcon(costType);
                ImageCurrencyIcon.SetNativeSize();
            }
            Text.text = costValue.ShortenNumberText();
            // Coin gives blue, Gem gives purple, and Cash or Video gives green. Any other currency
            // keeps the current colors.
            switch (costType) {
                case "Coin" :
                    SetButtonColor(UIConfig.UIButtonColor.Blue);
                    break;
                case "Gem":
                    SetButtonColor(UIConfig.UIButtonColor.Purple);
                    break;
                case "Cash":
                case "Video":
                    SetButtonColor(UIConfig.UIButtonColor.Green);
                    break;
            }
            // Replaces the shortened number text, while the icon and the color chosen above stay.
            if (overrideText != null) {
                Text.text = overrideText;
            }
        }

        public void SetWideLength() {
            var width = 360;
            _rectTransform.SetWidth(width);
            if (_layoutElement != null) {
                // Setting the preferred width as well keeps a parent layout group from resizing
                // the button back.
                _layoutElement.preferredWidth = width;
            }
            // The scratch x position and the highlight width are paired with the width, as in
            // SetNormalLength: 360 uses -148 and 138, and 250 uses 85 and 93.5.
            ImageScratch.transform.localPosition = new Vector3(-148, ImageScratch.transform.localPosition.y, ImageScratch.transform.localPosition.z);
            ImageHighlight.rectTransform.SetWidth(138);
        }

        public void SetNormalLength() {
            var width = 250;
            _rectTransform.SetWidth(width);
            if (_layoutElement != null) {
                _layoutElement.preferredWidth = width;
            }
            ImageScratch.transform.localPosition = new Vector3(85, ImageScratch.transform.localPosition.y, ImageScratch.transform.localPosition.z);
            ImageHighlight.rectTransform.SetWidth(93.5f);
        }

    }
}
