/*
 * Debug popup that reads seven integer fields and, on OK, opens the thief cutscene with them.
 * OnOkClicked walks ParamList, maps each enum value to its InputField and parses the text into
 * InputDictionary. Only when every field parses does it close the popup and pass the values on,
 * with the guard id wrapped in a one-item list.
 */
using System.Collections.Generic;
using LORVAFEN.Controllers;
using LORVAFEN.Views;
using UnityEngine;
using UnityEngine.UI;

public class TestThiefInputPopup : Popup
{
    public InputField InputFieldArtifact;
    public InputField InputFieldThief;
    public InputField InputFieldDefendGuard;
    public InputField InputFieldGuardId;
    public InputField InputFieldBreakInType;
    public InputField InputFieldAttackType;
    public InputField InputFieldStealType;

    private Dictionary<ThiefParamEnum, int> _inputDictionary;

    public enum ThiefParamEnum
    {
        Artifact,
        Thief,
        DefendGuard,
        GuardId,
        BreakInType,
        AttackType,
        StealType
    }

    /// <summary>
    /// Sets the parse order; every enum value must be listed here, or its dictionary lookup in
    /// OnOkClicked throws KeyNotFoundException.
    /// </summary>
    private List<ThiefParamEnum> ParamList = new List<ThiefParamEnum>() {
        ThiefParamEnum.Artifact,
        ThiefParamEnum.Thief,
        ThiefParamEnum.DefendGuard,
        ThiefParamEnum.GuardId,
        ThiefParamEnum.BreakInType,
        ThiefParamEnum.AttackType,
        ThiefParamEnum.StealType
    };

    private Dictionary<ThiefParamEnum, int> InputDictionary
    {
        // Created on first use and reused across clicks.
        get { return _inputDictionary ?? (_inputDictionary = new Dictionary<ThiefParamEnum, int>()); }
    }

    public override void Init()
    {
        base.Init();
    }

    public override void ShowPopup(Dictionary<string, object> param)
    {
        if (param != null) {
        }
    }

    public void OnOkClicked()
    {
        // Cleared so values from an earlier attempt never mix into this one.
        InputDictionary.Clear();
        foreach (var paramEnum in ParamList) {
            // Each ParamList value needs a case below; without one, inputField stays null.
            InputField inputField = null;
            switch (paramEnum) {
                case ThiefParamEnum.Artifact:
                    inputField = InputFieldArtifact;
                    break;
                case ThiefParamEnum.Thief:
                    inputField = InputFieldThief;
                    break;
                case ThiefParamEnum.DefendGuard:
                    inputField = InputFieldDefendGuard;
                    break;
                case ThiefParamEnum.StealType:
                    inputField = InputFieldStealType;
                    break;
                case ThiefParamEnum.GuardId:
                    inputField = InputFieldGuardId;
                    break;
                case ThiefParamEnum.BreakInType:
                    inputField = InputFieldBreakInType;
                    break;
                case ThiefParamEnum.AttackType:
                    inputField = InputFieldAttackType;
                    break;
            }

            var inputValue = 0;
            if (int.TryParse(inputField.text, out inputValue)) {
                InputDictionary[paramEnum] = inputValue;
            } else {
                // Any empty or non-numeric field stops here without a message, leaving the popup
                // open with its text for correction.
                return;
            }
        }

        ClosePopup();

        // The argument order differs from ParamList: DefendGuard follows the guard list, and
        // AttackType comes before BreakInType.
        ViewManager.GoToThiefCutsceneView(
            1,
            InputDictionary[ThiefParamEnum.Artifact],
            InputDictionary[ThiefParamEnum.Thief],
            new List<int>() {
                InputDictionary[ThiefParamEnum.GuardId]
            },
            InputDictionary[ThiefParamEnum.DefendGuard],
            true,
            InputDictionary[ThiefParamEnum.AttackType],
            InputDictionary[ThiefParamEnum.BreakInType],
            InputDictionary[ThiefParamEnum.StealType]
            );
    }

    public void OnBtnCloseClicked()
    {
        ClosePopup();
    }

    /// <summary>
    /// Back just closes, without parsing anything.
    /// </summary>
    public override void Back()
    {
        base.Back();
        OnBtnCloseClicked();
    }
}
