/*
 * Offers store items when the player lacks a currency. ShowPopup reads the currency and the needed
 * amount from the parameters, titles the popup and asks IapController for recommendations. It
 * places the first three in two item views and one bundle view, and loads a character line. Taps
 * on any of those views go through one callback, which forwards the purchase and, when a tracking
 * prefix was passed in, records tap and success events. Closing always goes through the hide
 * animation.
 */
using System.Collections.Generic;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using LORVAFEN.Views;
using UnityEngine;
using LORVAFEN.Service;

public class NotEnoughCurrencyPopup : Popup
{
    #region Const

    /// <summary>
    /// Callers must pass the currency as a string and the amount as a boxed long; with a parameter
    /// dictionary present, a missing key or another boxed type makes the casts in ShowPopup throw.
    /// </summary>
    public const string CurrencyTypeKey = "currency_type";
    public const string NeededAmountKey = "needed_amount";
    public const string FromTrackEvent = "from_track_event";

    #endregion

    #region UI Variables

    public TitleContainer TitleContainer;
    public IapStoreElementView StoreElementView1;
    public IapStoreElementView StoreElementView2;
    public IapStoreBundleElementView StoreBundleSlementView;
    public DialogueBubble DialogueBubble;
    public UIAnimationClip UIAnimation;

    #endregion

    #region Properties

    private IIapController IapController { get; set; }
    private IStatService StatService { get; set; }

    #endregion

    #region Private Variables

    /// <summary>
    /// When this is null or empty, tap and success tracking are skipped.
    /// </summary>
    private string _fromTrackEvent;

    #endregion

    #region UI Callback

    public void OnBtnClosePopup()
    {
        // Ignoring taps while an animation plays stops a second hide animation, and so a second
        // close, from starting.
        if (UIAnimation.IsPlaying)
            return;
        
        UIAnimation.PlayHideAnimation(() =>
        {
            ClosePopup(CallBackIndex.None);
        });
    }

    #endregion

    #region View Overrides

    public override void Back()
    {
        base.Back();
        OnBtnClosePopup();
    }

    public override void Init()
    {
        base.Init();

        // Get References
        IapController = GameLogicController.Instance.IapController;
        StatService = GameLogicController.Instance.StatService;

        // All three views report clicks to the same handler, which receives the IAP id.
        StoreElementView1.Init(OnStoreElementCB, null);
        StoreElementView2.Init(OnStoreElementCB, null);
        StoreBundleSlementView.Init(OnStoreElementCB, null);
        DialogueBubble.Init(GameLogicController.Instance.CharacterController);
    }

    private void OnStoreElementCB(int iapId)
    {
        // Track event for "tap"
        if (!string.IsNullOrEmpty(_fromTrackEvent))
        {
            // The id is zero-padded to three digits, e.g. prefix "shop" with id 7 gives
            // "shop_007_tap".
            var tapEvent = $"{_fromTrackEvent}_{iapId:000}_tap";
            StatService.TrackEventWithSession(tapEvent);
        }

        // The success event is recorded only when the purchase callback reports success.
        IapController.OnStoreItemClick(iapId, true, success =>
        {
            // Track event for "success"
            if (success && !string.IsNullOrEmpty(_fromTrackEvent))
            {
                var successEvent = $"{_fromTrackEvent}_{iapId:000}_success";
                StatService.TrackEventWithSession(successEvent);
            }
        });
    }
    
    public override void ShowPopup(Dictionary<string, object> param)
    {
        // Get param
        _fromTrackEvent = null;
        if (param != null)
        {
            var currency = (string) param[CurrencyTypeKey];
            var neededAmount = (long) param[NeededAmountKey];
            
            // Update Title Container
            TitleContainer.SetText(TranslationService.GetTranslatedText("UI_NotEnoughCurrency")
                .Replace("[Name]", TranslationService.GetTranslatedText(currency, true, true)));

            // The list is indexed at 0, 1 and 2 directly, so it must hold at least three entries.
            var recommendations = IapController.GetIapRecommendationList(currency, neededAmount);
            for (var i = 0; i < 3; i++)
            {
                // Use a switch case instead of a for loop to set individual data
                // since SetData only works for assigned class type
                switch (i)
                {
                    case 0:
                        StoreElementView1.SetData(recommendations[0]);
                        break;
                    case 1:
                        StoreElementView2.SetData(recommendations[1]);
                        break;
                    case 2:
                        StoreBundleSlementView.SetData(recommendations[2]);
                        break;
                }
            }

            // Load Dialogue Bubble
            DialogueBubble.LoadCharacter(Character.WilfredCharacterId);
            // The dialogue key is built from the currency name, e.g. currency "Gold" reads
            // "NotEnoughCurrency_Gold".
            DialogueBubble.SetDialogue(TranslationService.GetTranslatedText($"NotEnoughCurrency_{currency}"), 
                DialogueBubble.BubbleColor.White);
            
            // Handle event tracking
            if (param.ContainsKey(FromTrackEvent))
            {
                _fromTrackEvent = (string) param[FromTrackEvent];
                // The same string is tracked once on show and then serves as the prefix for the
                // tap and success events.
                StatService.TrackEventWithSession(_fromTrackEvent);
            }
        }
    
        // The show animation runs even with null parameters, in which case the views keep whatever
        // data they last had.
        UIAnimation.PlayShowAnimation(null);
    }

    #endregion
}
