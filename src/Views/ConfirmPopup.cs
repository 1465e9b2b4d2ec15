/*
 * Builds a confirmation dialog from a parameter dictionary: a title, a character speaking a
 * dialogue line with a looping animation, and up to two buttons. The roles, labels, colors and
 * optional cost of the buttons come from a list of CallBackIndex values. The No slot and the Yes
 * slot each remember which CallBackIndex they stand for, and the click handlers report that value
 * when closing. Close ignores clicks while the popup animation plays. For indices listed under the
 * target-animation key it plays the leave-auction animation; otherwise it plays the normal hide
 * animation.
 */
using LORVAFEN.Controllers;
using LORVAFEN.Service;
using LORVAFEN.UI;
using LORVAFEN.Views;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmPopup : Popup
{
    public const string DialogueKey = "dialogue";
    public const string CharacterIdKey = "character_id";
    public const string CharacterAnimationKey = "character_animation";
    public const string ButtonListKey = "button_list";
    public const string ButtonTextListKey = "button_text_list";
    public const string CostTypeKey = "cost_type";
    public const string CostAmountKey = "cost_amount";
    public const string ShowTargetCharacterAnimationKey = "show_target_character_animation";

    public Text TextTitle;
    public Button BtnClose;
    public DialogueBubble DialogueBubble;
    public UIButton BtnYes;
    public UIButton BtnNo;
    public GameObject BtnYesContainer;
    public GameObject BtnNoContainer;
    public RectTransform BtnArea;

    public UIAnimationClip UIAnimation;

    /// <summary>
    /// Each ShowPopup overwrites only the index of a slot it activates, so the other slot keeps its
    /// value from an earlier show, or this default.
    /// </summary>
    private CallBackIndex _btnNoIndex = CallBackIndex.No;
    private CallBackIndex _btnYesIndex = CallBackIndex.Yes;

    /// <summary>
    /// Null unless the caller passes the target-animation key; holds the indices whose close plays
    /// the leave-auction animation instead of the hide animation.
    /// </summary>
    private List<CallBackIndex> _showTargetCharacterAnimation;

    public override void Back ()
	{
		base.Back();
        OnBtnCloseClicked();
    }

    public override void Init()
    {
        base.Init();
        DialogueBubble.Init(GameLogicController.Instance.CharacterController);        
    }

    public override void ShowPopup(Dictionary<string, object> param)
    {
        if (param != null)
        {
            // Every key except the target-animation one is read directly and must be present. The
            // cost amount must be boxed as a long, since unboxing a boxed int to long throws
            // InvalidCastException. A null cost type means no cost is shown.
            TextTitle.text = (string)param[TitleKey];
            DialogueBubble.SetDialogue((string)param[DialogueKey], DialogueBubble.BubbleColor.Yellow);
            DialogueBubble.LoadCharacter((int)param[CharacterIdKey]);
            DialogueBubble.CharacterContainer.PlayAnimation((string)param[CharacterAnimationKey], isLoop: true);
            string confirmCostType = (string)param[CostTypeKey];
            long confirmCostAmount = (long)param[CostAmountKey];
            List<CallBackIndex> btnList = (List<CallBackIndex>)param[ButtonListKey];
            List<string> btnTextList = (List<string>)param[ButtonTextListKey];

            // Both slots start hidden, so only buttons named in btnList appear.
            BtnYesContainer.SetActive(false);
            BtnNoContainer.SetActive(false);

            _showTargetCharacterAnimation = param.ContainsKey(ShowTargetCharacterAnimationKey) ? (List<CallBackIndex>)param[ShowTargetCharacterAnimationKey] : null;

            // An empty list falls back to No plus OK, and the two entries are added to the
            // caller's own list object.
            if (btnList.Count == 0)
            {
                btnList.Add(CallBackIndex.No);
                btnList.Add(CallBackIndex.OK);
            }

            // Entries map onto two physical slots: No, Video and Recover use the No button, while
            // OK and Yes use the Yes button. A later entry for the same slot overwrites an earlier
            // one. Text at the same position in btnTextList replaces the default label.
            for (int i = 0; i < btnList.Count; i++)
            {
                CallBackIndex btnIndex = btnList[i];
                string btnText = (btnTextList != null && btnTextList.Count > i) ? btnTextList[i] : null;

                switch (btnIndex)
                {
                    case CallBackIndex.No:
                        _btnNoIndex = btnIndex;
                        BtnNoContainer.SetActive(true);
                        BtnNo.SetButtonColor(UIConfig.UIButtonColor.Red);
                        BtnNo.SetText(btnText != null ? btnText : TranslationService.GetTranslatedText("UI_Button_No"));
                        // With a single entry, the one visible button is widened to fill the row.
                        // For example, btnList {OK} gives a wide Yes slot and a hidden No slot.
                        if (btnList.Count == 1)
                        {
                            BtnNo.SetWideLength();
                        }
                        else
                        {
                            BtnNo.SetNormalLength();
                        }
                        break;

                    case CallBackIndex.OK:
                        _btnYesIndex = btnIndex;
                        BtnYesContainer.SetActive(true);
                        BtnYes.SetButtonColor(UIConfig.UIButtonColor.Green);
                        BtnYes.SetText(btnText != null ? btnText : TranslationService.GetTranslatedText("UI_Button_Okay"));
                        if (btnList.Count == 1)
                        {
                            BtnYes.SetWideLength();
                        }
                        else
                        {
                            BtnYes.SetNormalLength();
                        }
                        break;

                    case CallBackIndex.Yes:
                        _btnYesIndex = btnIndex;
                        BtnYesContainer.SetActive(true);
                        BtnYes.SetButtonColor(UIConfig.UIButtonColor.Green);
                        // With a cost type, the button shows the cost. When the amount is zero or
                        // less and no custom text is given, it uses the translated free label; a
                        // positive amount with no custom text passes null text.
                        if (confirmCostType != null)
                        {   
                            string freeText = confirmCostAmount > 0 ? null : TranslationService.GetTranslatedText("UI_Free");
                            BtnYes.SetCost(confirmCostType, confirmCostAmount, (btnText != null ? btnText : freeText));
                        }
                        else
                        {
                            BtnYes.SetText(btnText != null ? btnText : TranslationService.GetTranslatedText("UI_Button_Okay"));
                        }
                        if (btnList.Count == 1)
                        {
                            BtnYes.SetWideLength();
                        }
                        else
                        {
                            BtnYes.SetNormalLength();
                        }
                        break;

                    case CallBackIndex.Video:
                        _btnNoIndex = btnIndex;
                        BtnNoContainer.SetActive(true);
                        BtnNo.SetButtonColor(UIConfig.UIButtonColor.Green);
                        if (confirmCostType != null)
                        {
                            string freeText = confirmCostAmount > 0 ? null : TranslationService.GetTranslatedText("UI_Free");
                            // The Video button always passes "Video" as its cost type, whatever
                            // confirmCostType holds, and sets neither cost nor text when no cost
                            // type is given.
                            BtnNo.SetCost("Video", confirmCostAmount, (btnText != null ? btnText : freeText));
                        }
                        if (btnList.Count == 1)
                        {
                            BtnNo.SetWideLength();
                        }
                        else
                        {
                            BtnNo.SetNormalLength();
                        }
                        break;

                    // Recover does not set a button length, so the button keeps the length from an
                    // earlier show.
                    case CallBackIndex.Recover:
                        _btnNoIndex = btnIndex;
                        BtnNoContainer.SetActive(true);
                        BtnNo.SetButtonColor(UIConfig.UIButtonColor.Purple);
                        BtnNo.SetText(btnText != null ? btnText : TranslationService.GetTranslatedText("UI_Button_Recover"));
                        break;
                }
            }         

            // Recalculates the button area layout at once, after the containers have been toggled
            // and the buttons resized.
            LayoutRebuilder.ForceRebuildLayoutImmediate(BtnArea);
        }

        UIAnimation.PlayShowAnimation();
    }

    public void OnBtnCloseClicked()
    {
        // Closing through the close button or Back reports CallBackIndex.None.
        Close(CallBackIndex.None);
    }

    public void OnBtnNoClicked()
    {
        Close(_btnNoIndex);
    }

    public void OnBtnYesClicked()
    {
        Close(_btnYesIndex);
    }

    private void Close(CallBackIndex index)
    {
        if (UIAnimation.IsPlaying)
        {
            return;
        }

        if (_showTargetCharacterAnimation != null && _showTargetCharacterAnimation.Contains(index))
        {
            // The leave-auction animation replaces the hide animation, and its callback closes the
            // popup with the chosen index.
            ViewManager.ShowLeaveAuctionAnimation(() => { ClosePopup(index); }, 2);
        }
        else
        {
            UIAnimation.PlayHideAnimation(() =>
            {
                ClosePopup(index);
            }, true);
        }
    }
}
