/*
 * Shows translated patch notes and the app version, and lets the player open a prefilled support
 * email. The close button and Back both play the hide animation before closing, and clicks are
 * ignored while an animation plays. The email body starts with a block of diagnostic fields (UTC
 * time, skin name, version, device id, device model, OS), then a greeting, and is URL-escaped for
 * a mailto link.
 */
using Melsatra;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI.Service;
using LORVAFEN.Views;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class PatchNotesPopup : Popup
    {
        public Text TextPatchNotes;
        public Text TextVersion;
        public UIAnimationClip UIAnimation;

        /// <summary>
        /// The parameter is not used; all text comes from translations and application details.
        /// </summary>
        public override void ShowPopup(Dictionary<string, object> param = null)
        {
            UpdateTranslateText();
            UIAnimation.PlayShowAnimation();
        }

        public void OnCrossButtonClicked()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            UIAnimation.PlayHideAnimation(() =>
            {
                ClosePopup();
            }, true);
        }

        public override void Back()
        {
            base.Back();
            OnCrossButtonClicked();
        }

        public void OnEmailUsClicked()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }
            string recipient = "support@studio.example";
            string subject = "Support%20For%20Art%20Inc.";
            // Placeholder {6} is the newline, placed between the fields so that each one lands on
            // its own line of the body.
            string text = string.Format("--------DO NOT DELETE!--------{6} UTC Time:{0}{6} Game:{1}{6} Version:{2}{6} Reference ID:{3}{6}{4} OS:{5}{6}--------DO NOT DELETE!--------{6}",
                    System.DateTime.UtcNow.ToUniversalTime(),
                                          ApplicationDetails.CurrentDetails.SkinName,
                                          ApplicationDetails.CurrentDetails.ApplicationVersion,
                                          SystemInfo.deviceUniqueIdentifier,
                                          SystemInfo.deviceModel,
                                          SystemInfo.operatingSystem,
                                          System.Environment.NewLine);
            text += "Dear Support Team, " + System.Environment.NewLine;

            // Escapes the body so that line breaks and spaces survive inside the mailto query
            // string.
            text = EscapeURL(text);

            Debug.Log("mailto:" + recipient + "?subject=" + subject + "&body=" + text);
            Application.OpenURL("mailto:" + recipient + "?subject=" + subject + "&body=" + text);
        }

        private string EscapeURL(string url)
        {
            // EscapeURL writes spaces as '+' and a literal plus as "%2B". Replacing '+' afterwards
            // therefore only turns spaces into "%20".
            return WWW.EscapeURL(url).Replace("+", "%20");
        }

        public override void UpdateTranslateText()
        {
            base.UpdateTranslateText();

            // The translations mark line breaks with a [NEW_LINE] token and the spot for the
            // version with an [Amount] token.
            TextPatchNotes.text = TranslationService.GetTranslatedText("UI_PatchNotes_Detail").Replace("[NEW_LINE]", System.Environment.NewLine);

            TextVersion.text = TranslationService.GetTranslatedText("UI_PatchNotes_Version").Replace("[Amount]", Melsatra.ApplicationDetails.CurrentDetails.ApplicationVersion);
        }
    }
}
