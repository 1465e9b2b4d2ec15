/*
 * Full-screen IAP store. On entering, it asks the IAP controller for the store list and builds one
 * element per displayed entry: a bundle element when IsBundle is true, a single-product element
 * otherwise, each followed by its own divider in Content. Elements are pooled through CacheManager
 * under two keys. OnLeaveView puts every element back with its divider re-parented under it, and
 * the Get methods create new instances with a fresh divider when the pool is empty. Closing and
 * bundle clicks are ignored while the view's animation plays.
 */
using System.Collections.Generic;
using LORVAFEN.Controllers;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class IapStoreView : DefaultView
    {
        public GameObject DividerPrefab;
        public TitleContainer TitleContainer;
        public Transform Content;
        public UIAnimationClip UIAnimation;
        public LORVAFENScrollRect ScrollRect;

        private IIapController IapController { get; set; }
        public List<DefaultElementView> ElementList { get; protected set; }
        private UIConfig UIConfig { get; set; }

        private List<Models.IIapStore> _data;

        public override void Init()
        {
            UIConfig = Controllers.GameLogicController.Instance.ViewManager.UIConfig;
            IapController = Controllers.GameLogicController.Instance.IapController;
        }

        public override void OnEnterView(Dictionary<string, object> param = null)
        {
            // 基礎函式呼叫
            base.OnEnterView(param);

            TitleContainer.SetText(TranslationService.GetTranslatedText("UI_IapStore_Title"));
            

            // ElementList is created on first entry rather than in Init; OnLeaveView clears it, so
            // each entry starts from an empty list.
            if (ElementList == null)
            {
                ElementList = new List<DefaultElementView>();
            }
            _data = IapController.GetIapStoreList();
            foreach (Models.IIapStore iapStore in _data)
            {
                // Entries with IsStoreDisplay false are skipped; the rest keep the controller's
                // order.
                if (iapStore.IsStoreDisplay)
                {
                    if (iapStore.IsBundle())
                    {
                        IapStoreBundleElementView element = GetIapStoreBundleElementView();
                        // Re-parenting the element and then its divider makes the divider the last
                        // child, right after its element; the scale reset undoes any scale picked
                        // up while pooled.
                        element.transform.SetParent(Content);
                        element.transform.localScale = Vector3.one;
                        element.Divider.transform.SetParent(Content);
                        element.Divider.transform.localScale = Vector3.one;
                        element.Divider.SetActive(true);
                        element.SetData(iapStore);

                        ElementList.Add(element);
                        // The glow loop starts only once this element's show animation finishes.
                        element.UIAnimation.PlayShowAnimation(() =>
                        {
                            element.PlayGlowStarAnimation();
                        });
                    }
                    else
                    {
                        IapStoreElementView element = GetIapStoreElementView();
                        element.transform.SetParent(Content);
                        element.transform.localScale = Vector3.one;
                        element.Divider.transform.SetParent(Content);
                        element.Divider.transform.localScale = Vector3.one;
                        element.Divider.SetActive(true);
                        element.SetData(iapStore);
                        
                        ElementList.Add(element);
                        element.UIAnimation.PlayShowAnimation();
                    }
                }
            }
            UpdateTranslateText();
            this.UIAnimation.PlayShowAnimation();
            ScrollRect.SetScrollToTop();
        }

        public override void OnLeaveView()
        {
            base.OnLeaveView();


            // Each entry is tested against both element types; the divider goes back under its
            // element so the two are pooled as one object.
            for (int i = 0; i < ElementList.Count; ++i)
            {
                IapStoreElementView element = ElementList[i] as IapStoreElementView;
                if(element != null)
                {
                    CacheIapStoreElementView(element);
                }
                else
                {
                    IapStoreBundleElementView bundleElement = ElementList[i] as IapStoreBundleElementView;
                    if(bundleElement != null)
                    {
                        CacheIapStoreBundleElementView(bundleElement);
                    }
                }
            }
            ElementList.Clear();
        }

        public void OnCrossButtonClicked()
        {
            // Ignored while the view's own animation plays, so a second press cannot start another
            // hide.
            if (this.UIAnimation.IsPlaying)
                return;
            UIAnimation.PlayHideAnimation(() =>
            {
                ViewManager.GoToGameView();
            });
        }

        public void OnStoreElementClicked(int id)
        {
            if (this.UIAnimation.IsPlaying)
                return;
            IapController.OnStoreItemClick(id);
            SoundManager.Play("LORVAFEN_SFX_GENERAL_OpenPanel", 0f);
        }

        public override void Back()
        {
            base.Back();
            OnCrossButtonClicked();
        }

        public override void UpdateTranslateText()
        {
            base.UpdateTranslateText();

            foreach (DefaultElementView element in ElementList)
            {
                element.UpdateTranslateText();
            }
        }

        public void OnScrollValueChanged()
        {
        }

        #region ElementView Cache

        public IapStoreElementView GetIapStoreElementView()
        {
            GameObject gameObject = CacheManager.GetGameObject("store_element");
            if (gameObject != null)
            {
                return gameObject.GetComponent<IapStoreElementView>();
            }
            // Fresh single-product elements route clicks straight to
            // IapController.OnStoreItemClick, so OnStoreElementClicked's animation guard and sound
            // do not run for them; their divider stays unparented until OnEnterView places it.
            IapStoreElementView element = Instantiate(UIConfig.IapStoreElementViewPrefab).GetComponent<IapStoreElementView>();
            GameObject divider = Instantiate(DividerPrefab);
            element.Init(IapController.OnStoreItemClick, divider);
            return element;
        }

        public IapStoreBundleElementView GetIapStoreBundleElementView()
        {
            GameObject gameObject = CacheManager.GetGameObject("store_bundle_element");
            if (gameObject != null)
            {
                return gameObject.GetComponent<IapStoreBundleElementView>();
            }
            IapStoreBundleElementView element = Instantiate(UIConfig.IapStoreBundleElementViewPrefab).GetComponent<IapStoreBundleElementView>();
            GameObject divider = Instantiate(DividerPrefab);
            // The bundle's divider starts under the element, the same state a pooled element is
            // left in.
            divider.transform.SetParent(element.transform);
            element.Init(OnStoreElementClicked, divider);
            return element;
        }

        public void CacheIapStoreElementView(IapStoreElementView element)
        {
            element.Divider.transform.SetParent(element.transform);
            // This key must match the one in GetIapStoreElementView, or pooled elements are never
            // reused.
            CacheManager.CacheGameObject("store_element", element.gameObject);
        }

        public void CacheIapStoreBundleElementView(IapStoreBundleElementView element)
        {
            element.Divider.transform.SetParent(element.transform);
            CacheManager.CacheGameObject("store_bundle_element", element.gameObject);
        }

        #endregion

        public override bool IsBusy()
        {
            // Busy exactly while the view's animation plays.
            return UIAnimation.IsPlaying ? true : false;
        }
    }
}
