/*
 * Full-screen view listing the decoration currently placed in each customizable map slot.
 * OnEnterView rebuilds the list from the controller's map decorations, using the same grow-only
 * pool of element views as the swap popup. It can also play show animations for the panel and
 * every active element, and it binds the cash label. Clicking an element opens the swap popup for
 * that slot's type and returns here when the popup reports back. Closing hides the elements and
 * the panel, then moves to the game view. Clicks are ignored while the panel animation plays, and
 * IsBusy reports true then.
 */
using System.Collections.Generic;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using UnityEngine;
using UnityEngine.UI;
using Melsatra;
using LORVAFEN.Service;
using LORVAFEN.UI;
using System.Linq;

namespace LORVAFEN.Views
{
    public class DecorationView : DefaultView
    {
        public DecorationElementView DecorationElementPrefab;
        public GameObject DividerPrefab;
        public Transform Content;

        public UIAnimationClip UIAnimation;
        public LORVAFENScrollRect ScrollRect;
        public TitleContainer TitleContainer;
        public Text TextCash;

        /// <summary>
        /// Map decorations whose type the controller reports as customizable, in controller order;
        /// each row shows its UserDecoration.
        /// </summary>
        private List<IUserMapDecoration> _data;

        public List<DecorationElementView> DecorationSlotList { get; protected set; }
        private IDecorationController DecorationController { get; set; }
        private IUserDataService UserDataService { get; set; }

        /// <summary>
        /// Whether entering plays show animations. It is kept across entries when the parameter is
        /// absent and is forwarded to the collection view.
        /// </summary>
        private bool _isShowAnimation;

        public override void Init()
        {
            DecorationController = GameLogicController.Instance.DecorationController;
            UserDataService = GameLogicController.Instance.UserDataService;
            // One divider is added under Content at setup, before any element row exists.
            GameObject divider = Instantiate(DividerPrefab.gameObject, Content);
            divider.GetComponent<DividerLine>();
        }

        public override void OnEnterView(Dictionary<string, object> param = null)
        {
            base.OnEnterView(param);

            if (DecorationSlotList == null)
            {
                DecorationSlotList = new List<DecorationElementView>();
            }

            _data = DecorationController.UserMapDecorationList.Where(x => DecorationController.IsCustomizable(x.Type)).ToList();

            int i;
            // Same pool reuse as the swap popup, but SetData takes only the decoration, with no
            // displayed flag.
            for (i = 0; i < _data.Count; i++)
            {
                if (i >= DecorationSlotList.Count)
                {
                    DecorationElementView decorationElement = Instantiate(DecorationElementPrefab, Content).GetComponent<DecorationElementView>();
                    DecorationSlotList.Add(decorationElement);
                    GameObject divider = Instantiate(DividerPrefab, Content);

                    decorationElement.Init(OnElementClicked, divider, ViewManager.GetIconAtlas(), TranslationService);
                }
                DecorationSlotList[i].SetData(_data[i].UserDecoration);
                DecorationSlotList[i].SetVisible(true);
                DecorationSlotList[i].SetDividerScaleX(i % 2 == 0 ? 1 : -1);
            }

            for (; i < DecorationSlotList.Count; i++)
            {
                DecorationSlotList[i].SetVisible(false);
            }

            UpdateTranslateText();

            if (param != null && param.ContainsKey(IsPlayShowAnimationKey))
            {
                _isShowAnimation = (bool)param[IsPlayShowAnimationKey];
            }

            // The scroll is reset to the top only on an animated entry; otherwise this code leaves
            // the scroll position alone.
            if (_isShowAnimation)
            {
                UIAnimation.PlayShowAnimation(null);

                for (int j = 0; j < DecorationSlotList.Count; j++)
                {
                    // Only active slots animate, so hidden leftovers stay hidden.
                    if (DecorationSlotList[j].isActiveAndEnabled)
                    {
                        DecorationSlotList[j].UIAnimation.PlayShowAnimation(null);
                    }
                }

                ScrollRect.SetScrollToTop();
            }

            ClearDisposables();
            AddDisposable(PropertyWeakSubscription.Subscribe<IUserDataService, long>(UserDataService, () => UserDataService.UserCash, OnCashChanged));
            OnCashChanged();
        }

        #region Event Handlers

        public void OnCashChanged()
        {
            TextCash.text = Converters.ShortenNumberText(UserDataService.UserCash);
        }

        public void OnCollectionButtonClicked()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            // The current animation flag is passed on so the collection view enters the same way.
            ViewManager.GoToDecorationCollectionView(false, _isShowAnimation);
            SoundManager.Play("LORVAFEN_SFX_GENERAL_OpenPanel", 0);
        }

        private void OnElementClicked(DecorationElementView obj)
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            // The popup's callback index is ignored, and any result returns to this view through
            // GoToDecorationView(false).
            ViewManager.ShowDecorationSwapPopup(obj.UserDecoration.Type, (Popup.CallBackIndex index) =>
            {
                ViewManager.GoToDecorationView(false);
            });
        }

        public override void Back()
        {
            base.Back();
            OnClose();
        }

        public void OnClose()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            // Each active element plays its own hide animation alongside the panel's; the game
            // view opens from the panel's hide callback.
            for (int i = 0; i < DecorationSlotList.Count; i++)
            {
                if (DecorationSlotList[i].isActiveAndEnabled)
                {
                    DecorationSlotList[i].UIAnimation.PlayHideAnimation();
                }
            }

            UIAnimation.PlayHideAnimation(() =>
            {
                ViewManager.GoToGameView();
            }, true);
        }

        #endregion

        public override void UpdateTranslateText()
        {
            base.UpdateTranslateText();

            TitleContainer.SetText(TranslationService.GetTranslatedText("UI_Decoration_Title"));

            foreach (var item in DecorationSlotList)
            {
                item.UpdateTranslateText();
            }
        }

        /// <summary>
        /// Reports the panel animation state, the same check every click handler here uses.
        /// </summary>
        public override bool IsBusy()
        {
            return UIAnimation.IsPlaying;
        }
    }
}
