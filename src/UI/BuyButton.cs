/*
 * Styles a purchase button for a currency. SetButton finds the BuyButtonConfig whose Name matches,
 * applies its outline, base and highlight colors and currency sprite, then shows the shortened
 * cost.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using LORVAFEN.Util;

namespace LORVAFEN.UI
{
    public class BuyButton : MonoBehaviour
    {
        public Button Button;
        public Text TextCost;
        public Image ImageCurrency;

        public Image ImageOutline;
        public Image ImageBase;
        public Image ImageHighlight;
        public Image ImageScratch;

        public Outline TextOutlineBuy;
        public Outline TextOutlineCost;

        [Serializable]
        public class BuyButtonConfig{
            public string Name;
            public Sprite IconCurrency;
            public Color ColorOutline;
            public Color ColorBase;
            public Color ColorHighlight;
        }
        public BuyButtonConfig[] BuyButtonConfigArray;

        public void SetButton(string currency, long cost)
        {
            LoadConfig(currency);

            TextCost.text=Converters.ShortenNumberText(cost);

            // A cost of -1 hides the button; the cost text is still written first.
            gameObject.SetActive(cost != -1);
        }

        private void LoadConfig(string currency){
            // The first exact Name match wins; with no match, colors and sprite keep their
            // previous values.
            foreach(BuyButtonConfig config in BuyButtonConfigArray){
                if(currency==config.Name){
                    ImageOutline.color=config.ColorOutline;
                    ImageScratch.color=config.ColorOutline;
                    TextOutlineBuy.effectColor=config.ColorOutline;
                    TextOutlineCost.effectColor=config.ColorOutline;
                    ImageBase.color=config.ColorBase;
                    ImageHighlight.color=config.ColorHighlight;
                    ImageCurrency.sprite=config.IconCurrency;
                    ImageCurrency.SetNativeSize();
                    break;
                }
            }
        }

    }
}
