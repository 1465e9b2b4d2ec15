/*
 * Fills one store cell with a bundle's amount text, frame and icon. Init stores the config, atlas
 * and the cell's index and must come before SetData. SetData stores the bundle and redraws through
 * UpdateElement, which deactivates the cell when the bundle is null. The index's parity picks one
 * of two frame sprites, a text offset and a mirrored shadow, so neighbouring cells alternate.
 */
using UnityEngine;
using UnityEngine.UI;
using LORVAFEN.Models;
using DG.Tweening;
using System;

namespace LORVAFEN.UI
{
    public class IapStoreBundleCell : MonoBehaviour
    {
        public Image ImageFrameBg;
        public Image ImageFrameShadowBg;
        public Image ImageIcon;
        public Text TextAmount;
        public Image ImageInfoIcon;
        public BetterTextOutline TextOutlineAmount;

        private RectTransform _iconRectTransform;

        public UIConfig UIConfig { get; protected set; }

        public SpriteAtlas IconAtlas { get; protected set; }

        public int Index { get; protected set; }

        public IapStoreBundle IapStoreBundle { get; protected set; }

        public void Init(
            UIConfig uiConfig,
            SpriteAtlas iconAtlas,
            int index)
        {
            UIConfig = uiConfig;
            IconAtlas = iconAtlas;
            Index = index;

            _iconRectTransform = ImageIcon.GetComponent<RectTransform>();
        }

        public void SetData(IapStoreBundle iapStoreBundle)
        {
            IapStoreBundle = iapStoreBundle;
            UpdateElement();
        }

        public void UpdateElement()
        {
            if (IapStoreBundle != null)
            {
                gameObject.SetActive(true);

                // The shadow is optional. The null checks let prefabs without one use this cell.
                if (ImageFrameShadowBg != null)
                {
                    ImageFrameShadowBg.gameObject.SetActive(true);
                }

                // Gem and Coin amounts are shortened through Converters.ShortenNumberText. Present
                // shows "x" and the raw amount, so an amount of 3 gives "x3". Caretaker and any
                // other type show no amount.
                switch (IapStoreBundle.ProductType)
                {
                    case "Gem":
                        TextAmount.text = string.Format("{0}", Converters.ShortenNumberText(IapStoreBundle.ActualAmount));
                        break;
                    case "Coin":
                        TextAmount.text = string.Format("{0}", Converters.ShortenNumberText(IapStoreBundle.ActualAmount));
                        break;
                    case "Present":
                        TextAmount.text = string.Format("x{0}", IapStoreBundle.ActualAmount);
                        break;
                    case "Caretaker":
                    default:
                        TextAmount.text = string.Empty;
                        break;
                }

                UIConfig.ShopBundleCellConfig shopBundleCellConfig = UIConfig.GetProductFrameStyle(IapStoreBundle.FrameStyle);
                if (shopBundleCellConfig != null)
                {
                    Vector2 posTextAmount = TextAmount.rectTransform.anchoredPosition;
                    // Even indices use ImageFrameBg with text at x = 8, and odd indices use
                    // ImageFrameBg2 with text at x = 11. The text's y position is kept.
                    if (Index % 2 == 0)
                    {
                        ImageFrameBg.sprite = shopBundleCellConfig.ImageFrameBg;
                        posTextAmount.x = 8f;
                    }
                    else
                    {
                        ImageFrameBg.sprite = shopBundleCellConfig.ImageFrameBg2;
                        posTextAmount.x = 11f;
                    }

                    ImageFrameBg.SetNativeSize();
                    TextAmount.rectTransform.anchoredPosition = posTextAmount;

                    if (ImageFrameShadowBg != null)
                    {
                        // Odd cells flip the shadow vertically with a y scale of -1.
                        ImageFrameShadowBg.transform.localScale = new Vector3(1f, Index % 2 == 0 ? 1 : -1, 1f);
                    }

                    TextOutlineAmount.effectColor = shopBundleCellConfig.TextHighlightColor;
                }
                else
                {
                    // With no style found, the frame sprite, text position and outline colour keep
                    // their previous values, and the icon below is still set.
                    Debug.Log(string.Format("product frame style [{0}] not found", IapStoreBundle.FrameStyle));
                }

                // The info icon is shown only for Present bundles.
                ImageInfoIcon.gameObject.SetActive(IapStoreBundle.ProductType == "Present");

                // The sprite is looked up in the atlas by the bundle's Icon string.
                ImageIcon.sprite = IconAtlas.GetSprite(IapStoreBundle.Icon);
                ImageIcon.SetNativeSize();
            }
            else
            {
                // A null bundle hides the whole cell, and the shadow is also hidden in case it
                // sits outside this GameObject.
                gameObject.SetActive(false);

                if (ImageFrameShadowBg != null)
                {
                    ImageFrameShadowBg.gameObject.SetActive(false);
                }
            }
        }
    }
}
