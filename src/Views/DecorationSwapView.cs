/*
 * Lists every decoration of one type in a popup so the player can switch to an owned one or buy
 * another. ShowPopup filters the controller's decorations by the type passed in and fills a pool
 * of element views that grows on demand and is reused on later shows. It also binds the cash label
 * to the user's cash through a weak subscription. Clicking an element displays it, buys and
 * displays it, or opens a not-enough-currency popup. A successful choice closes the popup through
 * the same animated path as the cross button.
 */
using Melsatra;
using System;
using System.Collections.Generic;
using System.Linq;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class DecorationSwapView : Popup
    {
        /// <summary>
        /// Parameter key for the decoration type; its value must be a string.
        /// </summary>
        public const string TypeParamKey = "type";

        public DecorationElementView DecorationElementPrefab;
        public TitleContainer TitleContainer;
        public GameObject DividerPrefab;
        public Transform Content;

        public UIAnimationClip UIAnimation;
        public LORVAFENScrollRect ScrollRect;
        public Text TextCash;

        /// <summary>
        /// Pool of element views, one per decoration shown. It only grows, and slots past the
        /// current data are hidden rather than destroyed.
        /// </summary>
        public List<DecorationElementView> DecorationSlotList { get; protected set; }

        private IDecorationController DecorationController { get; set; }

        private IMapController MapController { get; set; }

        private IUserDataService UserDataService { get; set; }

        /// <summary>
        /// Type from the last show that supplied one; a show without the key keeps filtering by it.
        /// </summary>
        private string _type;
        private List<IUserDecoration> _data;

        public override void Init()
        {
            DecorationController = GameLogicController.Instance.DecorationController;
            MapController = GameLogicController.Instance.MapController;
            UserDataService = GameLogicController.Instance.UserDataService;
        }

        public override void ShowPopup(Dictionary<string, object> param = null)
        {
            TitleContainer.SetText(TranslationService.GetTranslatedText("UI_DecorationSwap_Title"));

            if (param != null && param.ContainsKey(TypeParamKey))
            {
                _type = (string)param[TypeParamKey];
            }

            if (DecorationSlotList == null)
            {
                DecorationSlotList = new List<DecorationElementView>();
            }
            _data = DecorationController.UserDecorationList.Where(x => x.Type == _type).ToList();

            int i;
            // Slot i is created, with its own divider, only when the pool is short. E.g. a pool of
            // 3 and 5 decorations creates slots 3 and 4 and reuses slots 0 to 2.
            for (i = 0; i < _data.Count; i++)
            {
                if (i >= DecorationSlotList.Count)
                {
                    DecorationElementView decorationElement = Instantiate(DecorationElementPrefab, Content).GetComponent<DecorationElementView>();
                    DecorationSlotList.Add(decorationElement);
                    GameObject divider = Instantiate(DividerPrefab, Content);

                    decorationElement.Init(OnElementClicked, divider, ViewManager.GetIconAtlas(), TranslationService);
                }
                DecorationSlotList[i].SetSwapData(_data[i], DecorationController.IsDecorationDisplayed(_data[i].Id));
                DecorationSlotList[i].SetVisible(true);
                // The divider flips on odd rows: row 0 gets 1, row 1 gets -1, row 2 gets 1.
                DecorationSlotList[i].SetDividerScaleX(i % 2 == 0 ? 1 : -1);
            }

            // Continues from where the data ended and hides leftover slots from an earlier, longer
            // list.
            for (; i < DecorationSlotList.Count; i++)
            {
                DecorationSlotList[i].SetVisible(false);
            }

            UpdateTranslateText();

            // Clearing first drops the subscription from any earlier show so handlers do not pile
            // up. The direct call fills the label before any change arrives.
            ClearDisposables();
            AddDisposable(PropertyWeakSubscription.Subscribe<IUserDataService, long>(UserDataService, () => UserDataService.UserCash, OnCashChanged));
            OnCashChanged();

            ScrollRect.SetScrollToTop();
            UIAnimation.PlayShowAnimation();
        }

        #region Event Handlers

        public void OnCashChanged()
        {
            TextCash.text = Converters.ShortenNumberText(UserDataService.UserCash);
        }

        private void OnElementClicked(DecorationElementView obj)
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            IUserDecoration userDecoration = obj.UserDecoration;

            // An owned decoration is only displayed; _type matches its type because the list was
            // filtered by it.
            if (userDecoration.IsOwned)
            {
                DecorationController.SetDecoration(_type, obj.UserDecoration.Id);
                OnCrossButtonClicked();
            }
            else if (UserDataService.CanSpend(userDecoration.CostCurrency, userDecoration.Cost))
            {
                UserDataService.Spend(userDecoration.CostCurrency, userDecoration.Cost);
                DecorationController.UnlockDecoration(userDecoration.Id);
                DecorationController.SetDecoration(userDecoration.Type, userDecoration.Id);

                OnCrossButtonClicked();
            }
            else
            {
                // Coin and Gem are the only currencies answered with a popup, and any other
                // unaffordable currency makes the click do nothing. Coin also passes an id padded
                // to three digits.
                if (userDecoration.CostCurrency == "Coin")
                {
                    string idNotEnoughCoin = string.Format("notenoughcoin_decoration_{0:000}", userDecoration.Id);
                    ViewManager.ShowNotEnoughCurrencyPopup(userDecoration.CostCurrency,
                        UserDataService.GetNeededAmount(userDecoration.CostCurrency, userDecoration.Cost),
                        idNotEnoughCoin);
                }
                else if (userDecoration.CostCurrency == "Gem")
                {
                    ViewManager.ShowNotEnoughCurrencyPopup(userDecoration.CostCurrency,
                        UserDataService.GetNeededAmount(userDecoration.CostCurrency, userDecoration.Cost));
                }
            }
        }

        public void OnCrossButtonClicked()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            // ClosePopup runs from the hide animation's callback.
            UIAnimation.PlayHideAnimation(() =>
            {
                ClosePopup();
            });
        }

        public override void Back()
        {
            base.Back();
            OnCrossButtonClicked();
        }

        #endregion

        public override void UpdateTranslateText()
        {
            base.UpdateTranslateText();

            // Relies on ShowPopup having created DecorationSlotList.
            foreach (var item in DecorationSlotList)
            {
                item.UpdateTranslateText();
            }
        }

        public void UpdateVisibility()
        {
            // Walks every slot in the pool and shows it only if its decoration is owned.
            foreach ( DecorationElementView ele in DecorationSlotList )
            {
                ele.SetVisible( ele.UserDecoration.IsOwned );
            }
        }

        public void OnScrollValueChanged()
        {
        }
    }
}
