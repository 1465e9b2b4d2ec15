/*
 * Shows a titled alert message, optionally restyling the title for the failure type, and wraps it
 * in show and hide animations. ShowPopup reads the title, description and type from the parameter
 * dictionary. Closing, whether from the close button or from Back, is ignored while an animation
 * plays and otherwise closes the popup only once the hide animation has finished.
 */
using LORVAFEN.Controllers;
using LORVAFEN.Service;
using LORVAFEN.Service.DependencyInject;
using LORVAFEN.UI.Service;
using LORVAFEN.Views;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AlertPopup : Popup
{
    public Text TextTitle;
    public Text TextDescription;
    public Image ImageStoreIcon;

    public UIAnimationClip UIAnimation;

    public enum AlertType
    {
        Normal,
        AlertFail
    }

    public const string AlertTypeKey = "alert_type";

    private SpriteAtlas IconAtlas { get; set; }
    private SpriteAtlas UIAtlas { get; set; }

    public override void Init()
    {
        base.Init();
        IconAtlas = ViewManager.GetIconAtlas();
        UIAtlas = ViewManager.GetUIAtlas();
    }

    public override void ShowPopup(Dictionary<string, object> param)
    {
        if (param != null)
        {
            // When param is given, all three keys must be present, because indexing a missing key
            // throws KeyNotFoundException.
            TextTitle.text = (string)param[TitleKey];
            TextDescription.text = (string)param[DescKey];
            AlertType type = (AlertType)param[AlertTypeKey];

            switch (type)
            {
                // Normal changes no colors, so colors set by an earlier AlertFail call on this
                // instance stay in place.
                case AlertType.Normal:
                    break;

                case AlertType.AlertFail:
                    TextTitle.color = new Color32(255, 95, 91, 255);
                    Outline outline = TextTitle.GetComponent<Outline>();
                    // The Outline component is optional; without one, only the text color changes.
                    if (outline != null)
                    {
                        outline.effectColor = new Color32(114, 0, 54, 255);
                    }
                    break;
            }
        }

        // This runs even when param is null, so the popup still translates and animates with
        // whatever texts it already holds.
        UpdateTranslateText();
        UIAnimation.PlayShowAnimation();
    }

    public override void Back()
    {
        base.Back();
        OnBtnClosePopup();
    }

    public void OnBtnClosePopup()
    {
        // Ignoring the click while any animation plays keeps a hide from starting over a running
        // show or over another hide.
        if (UIAnimation.IsPlaying)
        {
            return;
        }

        UIAnimation.PlayHideAnimation(() =>
        {
            ClosePopup();
        }, true);
    }
}
