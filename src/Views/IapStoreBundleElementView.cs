/*
 * Shows one bundle offer in the IAP store list: a translated name, a price, one flag bar and the
 * bundle's products in its cells, or a "no package" label when no store entry is set. The owning
 * view calls Init once per instance, then SetData for each entry, and PlayGlowStarAnimation once
 * the element's show animation ends. SetData stops any star loop and hides the stars first, so a
 * reused instance starts dark.
 */
using DG.Tweening;
using System;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class IapStoreBundleElementView : DefaultElementView
    {
        public Transform Content;
        public Text TextNoPackage;
        public Text TextName;
        public Text TextCost;
        public IapStoreBundleCell[] CellArray;
        public GameObject BestValueBar;
        public GameObject PopularBar;
        public GameObject NormalBar;
        public UIAnimationClip UIAnimation;

        public Image[] ImageGlowStarArray;

        private Action<int> _onClickCB;
        private Sequence _glowStarLoopSeq;
        /// <summary>
        /// Start offsets in frames, one per star, reused cyclically by PlayGlowStarAnimation; a
        /// seventh star would take offset 0 again.
        /// </summary>
        private readonly int[] StarStartTimeArray = new int[6] { 0, 11, 3, 8, 11, 18 };

        public GameObject Divider { get; protected set; }
        public Models.IIapStore IapStore { get; protected set; }
        
        public void Init(Action<int> onClickCB, GameObject divider)
        {
            _onClickCB = onClickCB;
            Divider = divider;
            // Each cell receives its own index, the same index as the bundle product UpdateElement
            // later gives it.
            for (int i = 0; i < CellArray.Length; ++i)
            {
                CellArray[i].Init(Controllers.GameLogicController.Instance.ViewManager.UIConfig, IconAtlas, i);
            }
        }

        public void SetData(Models.IIapStore iapStore)
        {
            IapStore = iapStore;
            StopGlowStarAnimation();
            UpdateElement();
        }

        public void UpdateElement()
        {
            if (IapStore != null)
            {
                Content.gameObject.SetActive(true);
                TextNoPackage.gameObject.SetActive(false);

                TextName.text = TranslationService.GetTranslatedText(string.Format("IapStore_{0}", IapStore.IapStoreId));
                // Fallback used when the store returns an empty localized price; for a
                // PurchaseCost of 4.99 it reads "US$4.99".
                string localizePriceString = string.Format("US${0}", IapStore.PurchaseCost);
                string productLocalizedPriceString = Controllers.GameLogicController.Instance.IapManager.GetProductLocalizedString(IapStore.Sku);
                TextCost.text = productLocalizedPriceString != string.Empty ? productLocalizedPriceString : localizePriceString;

                // Exactly one bar is active: "BestValue" and "Popular" select their own bar, and
                // any other value, including null, selects the normal bar.
                BestValueBar.gameObject.SetActive(IapStore.FlagType == "BestValue");
                PopularBar.gameObject.SetActive(IapStore.FlagType == "Popular");
                NormalBar.gameObject.SetActive(IapStore.FlagType != "Popular" && IapStore.FlagType != "BestValue");
                
                // Cells past the bundle's product count receive null; with three cells and two
                // products, cells 0 and 1 show products and cell 2 receives null.
                for (int i = 0; i < CellArray.Length; ++i)
                {
                    if (i < IapStore.BundleDetail.StoreProductBundleCount)
                    {
                        CellArray[i].SetData(IapStore.BundleDetail.GetStoreProductBundle(i));
                    }
                    else
                    {
                        CellArray[i].SetData(null);
                    }
                }
            }
            else
            {
                Content.gameObject.SetActive(false);
                TextNoPackage.gameObject.SetActive(true);
            }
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
        
        public void PlayGlowStarAnimation()
        {
            // Killing the previous loop keeps repeated calls from stacking sequences on the same
            // images.
            StopGlowStarAnimation();
            
            _glowStarLoopSeq = DOTween.Sequence();
            // A loop count of -1 repeats the whole timeline forever, replaying every star from its
            // offset each cycle.
            _glowStarLoopSeq.SetLoops(-1, LoopType.Restart);
            for (int i = 0; i < ImageGlowStarArray.Length; ++i)
            {
                int startTime = StarStartTimeArray[i % StarStartTimeArray.Length];
                InsertStarAnimationYellow(_glowStarLoopSeq, ImageGlowStarArray[i], LORVAFENEffect.FrameToSec(startTime));
            }
            _glowStarLoopSeq.Play();
        }

        private void InsertStarAnimationYellow(Sequence seq, Image imageStar, float startTime)
        {
            // Zero-duration tweens snap the star to invisible at 0.6 scale at its start time,
            // resetting it at the top of every loop.
            seq.Insert(startTime, imageStar.DOFade(0, 0).SetEase(Ease.Linear));
            seq.Insert(startTime, imageStar.rectTransform.DOScale(.6f, 0).SetEase(Ease.Linear));
            // The tiny offset places the first twinkle just after the reset tweens rather than at
            // the same instant.
            startTime += .0001f;
            // Each call returns the length it inserted, so the five twinkles run back to back; the
            // star's offset plus those five lengths sets where its part of the loop ends.
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
            seq.Play();
        }

        private void StopGlowStarAnimation()
        {
            if (_glowStarLoopSeq != null && _glowStarLoopSeq.IsPlaying())
            {
                _glowStarLoopSeq.Kill();
            }

            // Only alpha is cleared, keeping each star's tint, so the stars stay hidden until a
            // new sequence fades them in.
            for (int i = 0; i < ImageGlowStarArray.Length; ++i)
            {
                ImageGlowStarArray[i].color = new Color(ImageGlowStarArray[i].color.r, ImageGlowStarArray[i].color.g, ImageGlowStarArray[i].color.b, 0f);
            }
        }
    }
}
