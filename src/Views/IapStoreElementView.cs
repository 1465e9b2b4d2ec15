/*
 * Shows one single-product offer in the IAP store: icon, optional translated name, currency icon
 * with its shadow, amount, price and a frame style, or a "no pack" label when no entry is set. The
 * owning view calls Init once, then SetData for each entry. UpdateElement fills the fields, then
 * at the end of the frame resizes the four images to their sprites' native sizes.
 */
using System;
using System.Collections;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class IapStoreElementView : DefaultElementView
    {
        public Transform Content;
        public Text TextNoPack;
        public Image ImageFrameBg;
        public Image ImageIcon;
        public Text TextName;
        public Image ImageCurrencyIcon;
        public Image ImageCurrencyIconShadow;
        public Text TextCurrentAmount;
        public Text TextCost;
        public UIAnimationClip UIAnimation;
        
        private Action<int> _onClickCB;
        private RectTransform _iconRectTransform;

        public GameObject Divider { get; protected set; }
        public Models.IIapStore IapStore { get; protected set; }

        public void Init(Action<int> onClickCB, GameObject divider)
        {
            _onClickCB = onClickCB;
            Divider = divider;
            _iconRectTransform = ImageIcon.GetComponent<RectTransform>();
        }

        public void SetData(Models.IIapStore iapStore)
        {
            IapStore = iapStore;
            UpdateElement();
        }

        public void UpdateElement()
        {
            if (IapStore != null)
            {
                Content.gameObject.SetActive(true);
                TextNoPack.gameObject.SetActive(false);

                ImageIcon.sprite = IconAtlas.GetSprite(IapStore.Icon);

                // TextName is optional here; when it is null the name is not set.
                if (TextName != null)
                {
                    TextName.text = TranslationService.GetTranslatedText(string.Format("IapStore_{0}", IapStore.IapStoreId));
                }

                Sprite sprite = UIConfig.GetCurrencyIcon(IapStore.ProductType);
                // The icon and its shadow share one sprite, so the shadow always matches the
                // currency.
                ImageCurrencyIcon.sprite = ImageCurrencyIconShadow.sprite = sprite;

                TextCurrentAmount.text = Converters.ShortenNumberText(IapStore.ActualAmount);

                string localizePriceString = string.Format("US${0}", IapStore.PurchaseCost);
                string productLocalizedPriceString = Controllers.GameLogicController.Instance.IapManager.GetProductLocalizedString(IapStore.Sku);
                // The localized store price wins; an empty string falls back to "US$" plus
                // PurchaseCost.
                TextCost.text = productLocalizedPriceString != string.Empty ? productLocalizedPriceString : localizePriceString;

                UIConfig.ShopBundleCellConfig config = UIConfig.GetProductFrameStyle(IapStore.FrameStyle);
                // With no matching style, the frame sprite and amount colour keep whatever the
                // previous entry set, and only a log line marks it.
                if (config != null)
                {
                    ImageFrameBg.sprite = config.ImageFrameBg;
                    TextCurrentAmount.color = config.TextCurrencyColor;
                }
                else
                {
                    Debug.Log(string.Format("product frame style [{0}] not found, iapStore: {1}", IapStore.FrameStyle, IapStore.IapStoreId));
                }
                // Starts only on the filled branch and after every sprite above is assigned, so
                // the native sizes come from the new sprites.
                StartCoroutine(DelayedUpdateElement());
            }
            else
            {
                Content.gameObject.SetActive(false);
                TextNoPack.gameObject.SetActive(true);
            }
        }
        //because not every asset has been laid out right. Need delay adjust
        public IEnumerator DelayedUpdateElement()
        {
            yield return new WaitForEndOfFrame();
            this.ImageIcon.SetNativeSize();
            this.ImageCurrencyIcon.SetNativeSize();
            this.ImageCurrencyIconShadow.SetNativeSize();
            this.ImageFrameBg.SetNativeSize();
        }
        

        public void SetVisible(bool isVisible)
        {
            this.gameObject.SetActive(isVisible);
            if (Divider != null)
            {
                Divider.gameObject.SetActive(isVisible);
            }
        }

        public void OnButtonClick()
        {
            if (_onClickCB != null)
            {
                _onClickCB(IapStore.IapStoreId);
            }
        }
    }
}
