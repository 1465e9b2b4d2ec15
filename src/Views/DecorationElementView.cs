/*
 * A row element for one decoration. It shows the translated name, a collection cell, two trend
 * icons and an action button. The button's label, enabled state and colour reflect whether the
 * decoration is displayed, owned or only purchasable. Pressing the button passes this element to
 * the callback given to Init. The divider given to Init is shown, hidden and scaled together with
 * the row.
 */
using System;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class DecorationElementView : DefaultElementView
    {
        public IUserDecoration UserDecoration { get; protected set; }
        public IUserDataService UserDataService { get; protected set; }

        public Text TextName;
        public UIButton BtnAddSwapDisplay;
        public CollectionCell CollectionCell;
        public TrendIcon TrendIcon1;
        public TrendIcon TrendIcon2;

        public UIAnimationClip UIAnimation;

        /// <summary>
        /// Set by Init. OnButtonClick does nothing while it is null.
        /// </summary>
        private Action<DecorationElementView> _onClickCB;
        private GameObject _divider;

        public void Init(Action<DecorationElementView> onClickCB, GameObject divider, SpriteAtlas iconAtlas, ITranslationService translationService)
        {
            _onClickCB = onClickCB;
            _divider = divider;
            CollectionCell.Init(IconAtlas, translationService, false);

            // Taken from the global controller. SetSwapData uses it to check whether the cost can
            // be paid.
            UserDataService = GameLogicController.Instance.UserDataService;
        }

        /// <summary>
        /// The button state is chosen by priority: displayed first, then owned, then purchase. A
        /// null decoration leaves every widget as it was.
        /// </summary>
        public void SetSwapData(IUserDecoration userDecoration, bool isDisplayed)
        {
            UserDecoration = userDecoration;
            if (UserDecoration != null)
            {
                TextName.text = TranslationService.GetTranslatedText(string.Format("Decoration_{0}", UserDecoration.Id));
                CollectionCell.SetData(UserDecoration);
                TrendIcon1.SetTrend(UserDecoration.Trend1);
                TrendIcon2.SetTrend(UserDecoration.Trend2);


                if (isDisplayed)
                {
                    BtnAddSwapDisplay.gameObject.SetActive(true);
                    BtnAddSwapDisplay.SetText(TranslationService.GetTranslatedText("UI_Button_Displayed"));
                    // A displayed decoration gets a disabled grey button.
                    BtnAddSwapDisplay.SetButtonState(false, UIConfig.UIButtonColor.Grey);
                }
                else if (UserDecoration.IsOwned)
                {
                    BtnAddSwapDisplay.gameObject.SetActive(true);
                    BtnAddSwapDisplay.SetText(TranslationService.GetTranslatedText("UI_Button_Swap"));
                    BtnAddSwapDisplay.SetButtonState(true, UIConfig.UIButtonColor.Orange);
                }
                else
                {
                    BtnAddSwapDisplay.gameObject.SetActive(true);
                    BtnAddSwapDisplay.SetCost(UserDecoration.CostCurrency, UserDecoration.Cost);
                    // Coin and Gem costs enable the blue button whatever the balance. Any other
                    // currency needs CanSpend to pass. For example, a Ticket cost the user cannot
                    // afford gives a disabled grey button.
                    if (UserDataService.CanSpend(UserDecoration.CostCurrency, UserDecoration.Cost) || UserDecoration.CostCurrency == Currency.Coin.ToString() || UserDecoration.CostCurrency == Currency.Gem.ToString())
                    {
                        BtnAddSwapDisplay.SetButtonState(true, UIConfig.UIButtonColor.Blue);
                    }
                    else
                    {
                        BtnAddSwapDisplay.SetButtonState(false, UIConfig.UIButtonColor.Grey);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike SetSwapData, this always shows an enabled orange swap button, without checking
        /// ownership or display state.
        /// </summary>
        public void SetData(IUserDecoration userDecoration)
        {
            UserDecoration = userDecoration;
            if (UserDecoration != null)
            {
                TextName.text = TranslationService.GetTranslatedText(string.Format("Decoration_{0}", UserDecoration.Id));
                CollectionCell.SetData(UserDecoration);
                TrendIcon1.SetTrend(UserDecoration.Trend1);
                TrendIcon2.SetTrend(UserDecoration.Trend2);
                

                CollectionCell.SetData(UserDecoration);
                BtnAddSwapDisplay.gameObject.SetActive(true);
                BtnAddSwapDisplay.SetText(TranslationService.GetTranslatedText("UI_Button_Swap"));
                BtnAddSwapDisplay.SetButtonState(true, UIConfig.UIButtonColor.Orange);
            }
        }

        public void SetVisible(bool isVisible)
        {
            gameObject.SetActive(isVisible);

            // The divider follows the row's visibility, so hidden rows leave no stray separators.
            if (_divider != null)
            {
                _divider.gameObject.SetActive(isVisible);
            }
        }

        public void OnButtonClick()
        {
            if (_onClickCB != null)
                _onClickCB(this);
        }

        public void SetDividerScaleX(int scaleX)
        {
            if (_divider != null)
            {
                // Only the x axis is scaled. A value of -1 mirrors the divider horizontally, and 0
                // collapses it.
                _divider.transform.localScale = new Vector3(scaleX, 1, 1);
            }
        }
    }
}
