/*
 * Popup titled from the rate-us text key. It plays its show animation, loops a glow rotation, and
 * can open a mailto link with a prefilled support message holding the time, game, version, device
 * id, model and OS. Closing is animated and is ignored while an animation plays.
 */
using System;
using System.Collections.Generic;
using Core.Util;
using DG.Tweening;
using LORVAFEN.UI;
using LORVAFEN.Views;
using UnityEngine;
using UnityEngine.UI;
using Melsatra;
using UnityEngine.Rendering;

public class ThanksForRatePopup : Popup
{
    public Image ImageGlow;

    public TitleContainer TitleContainer;

    public UIAnimationClip UIAnimation;

    private Sequence _rotateSeq;

    public override void Init()
    {
        base.Init();
    }

    public override void ShowPopup(Dictionary<string, object> param)
    {
        if (param != null) {
        }
        UpdateTranslateText();
        UIAnimation.PlayShowAnimation(()=> { return; });
        // Kills a still-playing rotation before building a new one, so repeated shows don't stack
        // tweens; the new one turns -90 degrees every 2 seconds, forever.
        if (_rotateSeq != null && _rotateSeq.IsPlaying()) {
            _rotateSeq.Rewind();
            _rotateSeq.Kill();
        }
        _rotateSeq = DOTween.Sequence();
        _rotateSeq.SetLoops(-1, LoopType.Restart);
        _rotateSeq.Insert(0, ImageGlow.transform.DOLocalRotate(new Vector3(0, 0, -90), 2, RotateMode.FastBeyond360).SetEase(Ease.Linear));
        _rotateSeq.Play();
    }
             
    public override void Back()
    {
        base.Back();
        OnBtnClosePopup();
    }

    public void OnSendFeedbackClicked()
    {
        string to = "support@helpdesk.example";
        // Already percent-encoded, so it is added to the URL unchanged.
        string subject = "Support%20For%20Art%20Inc.";
        string body =
            $"--------DO NOT DELETE!--------" +
            $"{Environment.NewLine} UTC Time:{DateTime.UtcNow.ToUniversalTime()}" +
            $"{Environment.NewLine} Game:{ApplicationDetails.CurrentDetails.SkinName}" +
            $"{Environment.NewLine} Version:{ApplicationDetails.CurrentDetails.ApplicationVersion}" +
            $"{Environment.NewLine} Reference ID:{SystemInfo.deviceUniqueIdentifier}" +
            $"{Environment.NewLine}{SystemInfo.deviceModel} OS:{SystemInfo.operatingSystem}" +
            $"{Environment.NewLine}" +
            $"--------DO NOT DELETE!--------" +
            $"{Environment.NewLine}";

        // Only the body goes through EscapeURL; the greeting line is added before escaping, so it
        // is encoded too.
        var _body = EscapeURL(body + "Dear Melsatra, " + Environment.NewLine);

        Debug.Log("mailto:" + to + "?subject=" + subject + "&body=" + _body);
        Application.OpenURL("mailto:" + to + "?subject=" + subject + "&body=" + _body);
    }

    string EscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public void OnBtnClosePopup()
    {
        // Ignored while an animation plays; the popup closes only after the hide animation ends.
        if (UIAnimation.IsPlaying) {
            return;
        }
        UIAnimation.PlayHideAnimation(()=> {
            ClosePopup();
        },true);
    }

    public override void UpdateTranslateText()
    {
        base.UpdateTranslateText();
        TitleContainer.SetText(TranslationService.GetTranslatedText("UI_RateUs_Title"));
    }
}
