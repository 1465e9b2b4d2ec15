/*
 * Shows a rate prompt with a translated title. Five stars closes with Yes, one to four stars
 * closes with None, and the close button or Back plays the hide animation before closing with
 * None.
 */
using System.Collections.Generic;
using LORVAFEN.Controllers;
using LORVAFEN.UI;
using LORVAFEN.Service;
using LORVAFEN.Views;
using Core;
using UnityEngine;

public class RateUsPopup : Popup
{
    #region UI Variables

    public TitleContainer TitleContainer;

    #endregion

    #region Properties
    
    #endregion
    
    public UIAnimationClip UIAnimation;

    #region View Overrides

    public override void Init()
    {
        base.Init();
    }

    public override void ShowPopup(Dictionary<string, object> param)
    {
        UpdateTranslateText();

        // The show animation's completion callback is empty, so nothing waits on it.
        UIAnimation.PlayShowAnimation(() =>
        {
        }, null);
    }

    public override void Back()
    {
        base.Back();
        OnBtnClosePopup();
    }

    #endregion

    #region UI Call Back

    public void OnOneToFourStarClicked()
    {
        // Closes at once, without the hide animation the close button uses.
        ClosePopup(CallBackIndex.None);
    }
    
    public void OnFiveStarClicked()
    {
        
        // Yes is returned only here, so the caller can tell a five-star rating from every other
        // way of closing.
        ClosePopup(CallBackIndex.Yes);
    }
    
    public void OnBtnClosePopup()
    {
        // While an animation is playing the tap is ignored, so a close can't be started twice.
        if (UIAnimation.IsPlaying)
            return;
        
        UIAnimation.PlayHideAnimation(() =>
        {
            ClosePopup(CallBackIndex.None);
        }, true);
    }
    
    #endregion
    
    #region Translation

    public override void UpdateTranslateText()
    {
        base.UpdateTranslateText();
        
        TitleContainer.SetText(TranslationService.GetTranslatedText("UI_RateUs_Title"));
    }
    #endregion

}
