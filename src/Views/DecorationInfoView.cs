/*
 * Shows one decoration's details in a popup and lets the player display it if owned or buy it if
 * not. ShowPopup reads the decoration id from its parameters and looks the decoration up through
 * the decoration controller. It then fills the name, type, trends and preview icon, and picks
 * which of the buy button, display button and displayed marker are visible. The button handlers
 * act on the decoration stored by ShowPopup, so a show carrying an id has to run first. Closing is
 * refused while the UI animation plays, and the looping glow-star sequence is stopped before every
 * show and hide.
 */
using System;
using System.Collections.Generic;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Melsatra;
using LORVAFEN.Service;
using LORVAFEN.UI;

namespace LORVAFEN.Views
{
    public class DecorationInfoView : Popup
    {
        /// <summary>
        /// Parameter key for the decoration id; its value must be a boxed int because ShowPopup
        /// unboxes it with a direct cast.
        /// </summary>
        public const string DecorationIdKey = "decoration_id";
        public Text TextName;
        public Text TextType;
        public TrendIcon Trend1;
        public TrendIcon Trend2;
        public Button BtnDisplay;
        public BuyButton BtnBuy;
        public Image ImageDisplayed;
        public Image ImagePreviewIcon;
        public Image[] ImageGlowStarArray;

        private IDecorationController DecorationController { get; set; }

        private IUserDataService UserDataService { get; set; }

        private IMapObjectRenderController MapObjectRenderController { get; set; }

        /// <summary>
        /// Decoration from the last ShowPopup that carried an id; the button handlers read it, and
        /// a show without an id leaves it unchanged.
        /// </summary>
        private IUserDecoration _userDecoration;

        public UIAnimationClip UIAnimation;

        /// <summary>
        /// Start frame of each glow star, matched to ImageGlowStarArray by index and turned into
        /// seconds by LORVAFENEffect.FrameToSec, so the stars start eight frames apart and twinkle
        /// out of step.
        /// </summary>
        private int[] _starStartTimeArray = { 0, 8, 16, 24, 32 };
        /// <summary>
        /// Looping sequence that drives all glow stars; it is kept so it can be killed before a new
        /// one is built.
        /// </summary>
        private Sequence _glowStarLoopSeq;

        public override void Init()
        {
            // Services are pulled once from the game logic controller; the handlers below need
            // Init to have run.
            DecorationController = GameLogicController.Instance.DecorationController;
            UserDataService = GameLogicController.Instance.UserDataService;
            MapObjectRenderController = GameLogicController.Instance.MapObjectRenderController;
        }

        public override void ShowPopup(Dictionary<string, object> param = null)
        {
            if (param != null)
            {
                if (param.ContainsKey(DecorationIdKey))
                {
                    int decorationId = (int) param[DecorationIdKey];
                    _userDecoration = DecorationController.GetUserDecoration(decorationId);
                    TextName.text = TranslationService.GetTranslatedText(
                        string.Format("Decoration_{0}", _userDecoration.Id));
                    TextType.text = TranslationService.GetTranslatedText(
                        string.Format("DecoType_{0}", _userDecoration.Type));
                    Trend1.SetTrend(_userDecoration.Trend1);
                    Trend2.SetTrend(_userDecoration.Trend2);

                    // Owned: no buy button, and either the displayed marker or the display button,
                    // depending on whether the state string is exactly "Display".
                    if (_userDecoration.IsOwned)
                    {
                        BtnBuy.gameObject.SetActive(false);
                        if (_userDecoration.State == "Display")
                        {
                            BtnDisplay.gameObject.SetActive(false);
                            ImageDisplayed.gameObject.SetActive(true);
                        }
                        else
                        {
                            BtnDisplay.gameObject.SetActive(true);
                            ImageDisplayed.gameObject.SetActive(false);
                        }
                        
                    }
                    else
                    {
                        // Not owned: only the buy button shows, priced with the decoration's
                        // currency and cost.
                        BtnBuy.gameObject.SetActive(true);
                        BtnDisplay.gameObject.SetActive(false);
                        ImageDisplayed.gameObject.SetActive(false);
                        BtnBuy.SetButton(_userDecoration.CostCurrency, _userDecoration.Cost);
                    }
                     
                    // The icon name is looked up in the shared icon atlas, and the image is
                    // resized to the sprite's native size.
                    ImagePreviewIcon.sprite = ViewManager.GetIconAtlas().GetSprite(_userDecoration.Icon);
                    ImagePreviewIcon.SetNativeSize();
                }
            }

            // Text refresh and the animation restart run even with no parameters. Old stars are
            // stopped and hidden first, and PlayGlowStarAnimation is handed to the show animation
            // as its callback.
            UpdateTranslateText();
            StopGlowStarAnimation();
            UIAnimation.PlayShowAnimation(PlayGlowStarAnimation);
        }

        public void OnCrossButtonClicked()
        {
            OnClose();
        }

        public void OnDisplayButtonClicked()
        {
            // Makes this decoration the one used for its type, then closes.
            DecorationController.SetDecoration(_userDecoration.Type, _userDecoration.Id);
            OnClose();
        }

        public void OnBuyButtonClicked()
        {
            // An already-owned decoration makes this a no-op.
            if (!_userDecoration.IsOwned)
            {
                if (UserDataService.CanSpend(_userDecoration.CostCurrency, _userDecoration.Cost))
                {
                    // Order is pay, unlock, display it in its type's slot, then close.
                    UserDataService.Spend(_userDecoration.CostCurrency, _userDecoration.Cost);
                    DecorationController.UnlockDecoration(_userDecoration.Id);                    
                    DecorationController.SetDecoration(_userDecoration.Type, _userDecoration.Id);

                    OnClose();
                }
                else
                {
                    // Coin shortfalls pass an extra identifier built from the id padded to three
                    // digits, e.g. id 7 gives "notenoughcoin_decoration_007". Every other currency
                    // shows the popup without it.
                    if (_userDecoration.CostCurrency == "Coin")
                    {
                        string idNotEnoughCoin = string.Format("notenoughcoin_decoration_{0:000}", _userDecoration.Id);
                        ViewManager.ShowNotEnoughCurrencyPopup(_userDecoration.CostCurrency,
                            UserDataService.GetNeededAmount(_userDecoration.CostCurrency, _userDecoration.Cost),
                            idNotEnoughCoin);
                    }
                    else
                    {
                        ViewManager.ShowNotEnoughCurrencyPopup(_userDecoration.CostCurrency,
                            UserDataService.GetNeededAmount(_userDecoration.CostCurrency, _userDecoration.Cost));
                    }
                    
                }
            }
        }

        public override void Back()
        {
            base.Back();
            OnClose();
        }

        public void OnClose()
        {
            // Ignored while a show or hide animation plays, so repeated taps or Back presses do
            // not start a second hide.
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            StopGlowStarAnimation();
            // The popup closes only when the hide animation calls back.
            UIAnimation.PlayHideAnimation(() =>
            {
                ClosePopup();
            }, true);
        }

        #region UI GlowStar Animation

        private void PlayGlowStarAnimation()
        {
            // Killing any previous loop first keeps two sequences from driving the same images.
            StopGlowStarAnimation();

            _glowStarLoopSeq = DOTween.Sequence();
            // -1 makes the sequence repeat until StopGlowStarAnimation kills it.
            _glowStarLoopSeq.SetLoops(-1);

            for (int i = 0; i < ImageGlowStarArray.Length; i++)
            {
                int frame = _starStartTimeArray[i % ImageGlowStarArray.Length];
                InsertStarAnimationYellow(_glowStarLoopSeq, ImageGlowStarArray[i], LORVAFENEffect.FrameToSec(frame));
            }

            _glowStarLoopSeq.Play();
        }

        private void InsertStarAnimationYellow(Sequence seq, Image imageStar, float startTime)
        {
            //normal
            seq.Insert(startTime, imageStar.DOFade(0, 0).SetEase(Ease.Linear));
            seq.Insert(startTime, imageStar.rectTransform.DOScale(0.6f, 0).SetEase(Ease.Linear));
            // The two zero-duration tweens above reset the star to transparent and 0.6 scale at
            // startTime. Nudging the time by a tiny step places the first twinkle after that
            // reset.
            startTime += 0.0001f;

            // Each call inserts one twinkle at startTime and returns its length, so the five
            // twinkles run back to back.
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime);

            seq.Play();
        }

        private void StopGlowStarAnimation()
        {
            // Only a playing sequence is killed; Kill(false) stops it without jumping its tweens
            // to their end values.
            if (_glowStarLoopSeq != null && _glowStarLoopSeq.IsPlaying())
            {
                _glowStarLoopSeq.Kill(false);
            }

            // Every glow star's alpha is set to zero, so no star stays visible once stopped.
            foreach (var image in ImageGlowStarArray)
            {
                image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
            }
        }

        #endregion

    }
}
