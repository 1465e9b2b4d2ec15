/*
 * Displays the before-and-after effect of a caretaker's ability upgrade. ShowPopup takes the
 * caretaker id and the previous and new ability levels from the parameter dictionary and looks up
 * the caretaker. It then fills one result container for each of the caretaker's two job types,
 * turning each ability level into its job-specific bonus through the skill controller. Init must
 * run first, because it resolves the controllers that ShowPopup and SetUpgradeContainerData use
 * and prepares the character container. Closing is immediate, with no animation.
 */
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;
using LORVAFEN.UI.Service;
using LORVAFEN.Views;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CaretakerUpgradeResultPopup : Popup
{
    public const string CaretakerIdKey = "caretaker_id";
    public const string PrevAbilityKey = "prev_ability";
    public const string NewAbilityKey = "new_ability";

    public Text TextTitle;
    public Text TextPrevAbility;
    public Text TextNewAbility;

    public CaretakerUpgradeResultContainer UpgradeContainer1;
    public CaretakerUpgradeResultContainer UpgradeContainer2;
    public CharacterContainer CharacterContainer;

    private IUserDataService UserService { get; set; }
    private SpriteAtlas IconAtlas { get; set; }
    private ICaretakerController CaretakerController {get; set;}
    private ICaretakerSkillController CaretakerSkillController { get; set; }

    /// <summary>
    /// These values persist between ShowPopup calls, so a key missing from the dictionary keeps the
    /// value from the previous call, or 0 on the first call.
    /// </summary>
    public int CaretakerId { get; protected set; }
    public int PrevAbility { get; protected set; }
    public int NewAbility { get; protected set; }

    public override void Init()
    {
        base.Init();
        UserService = GameLogicController.Instance.UserDataService;
        CaretakerController = GameLogicController.Instance.CaretakerController;
        CaretakerSkillController = GameLogicController.Instance.CaretakerSkillController;
        IconAtlas = ViewManager.GetIconAtlas();
        CharacterContainer.Init(GameLogicController.Instance.CharacterController);
    }

    public override void ShowPopup(Dictionary<string, object> param)
    {
        if (param != null)
        {
            if (param.ContainsKey(CaretakerIdKey))
            {
                CaretakerId = (int)param[CaretakerIdKey];
            }
            if (param.ContainsKey(PrevAbilityKey))
            {
                PrevAbility = (int)param[PrevAbilityKey];
            }
            if (param.ContainsKey(NewAbilityKey))
            {
                NewAbility = (int)param[NewAbilityKey];
            }

            TextPrevAbility.text = PrevAbility.ToString();
            TextNewAbility.text = NewAbility.ToString();

            // The caretaker's two job types each drive one container, and its CaretakerId chooses
            // which character model is loaded.
            IUserCaretaker caretaker = CaretakerController.GetUserCaretaker(CaretakerId);

            SetUpgradeContainerData(UpgradeContainer1, caretaker.Type1, PrevAbility, NewAbility);
            SetUpgradeContainerData(UpgradeContainer2, caretaker.Type2, PrevAbility, NewAbility);

            CharacterContainer.LoadCharacter(caretaker.CaretakerId);
        }
    }

    /// <summary>
    /// Shows the container only for a non-empty job, sets its icon and translated short label, and
    /// writes both values as whole percentages. For example, a Buyer chance of 0.123 becomes 12.3
    /// after scaling and prints as "12%".
    /// </summary>
    private void SetUpgradeContainerData(CaretakerUpgradeResultContainer container, string job, int prevAbility, int newAbility)
    {
        if (!string.IsNullOrEmpty(job))
        {
            container.gameObject.SetActive(true);
            container.JobIcon.SetJob(job);
            container.TextLabel.text = TranslationService.GetTranslatedText(string.Format("UI_AbilityEffectDescShort_{0}", job));

            // Buyer and Guard values are fractions scaled by 100, while the Seeker exploration
            // bonus is printed unscaled. Any other job leaves the value texts as they were.
            switch (job)
            {
                case "Buyer":
                    container.TextPrevValue.text = string.Format("{0:0}%", CaretakerSkillController.GetBuyArtifactChance(prevAbility) * 100);
                    container.TextNewvalue.text = string.Format("{0:0}%", CaretakerSkillController.GetBuyArtifactChance(newAbility) * 100);
                    break;
                case "Guard":
                    container.TextPrevValue.text = string.Format("{0:0}%", CaretakerSkillController.GetGuardArtifactRetrieveTimeBonusPercent(prevAbility) * 100);
                    container.TextNewvalue.text = string.Format("{0:0}%", CaretakerSkillController.GetGuardArtifactRetrieveTimeBonusPercent(newAbility) * 100);
                    break;
                case "Seeker":
                    container.TextPrevValue.text = string.Format("{0:0}%", CaretakerSkillController.GetExplorationTimeBonus(prevAbility));
                    container.TextNewvalue.text = string.Format("{0:0}%", CaretakerSkillController.GetExplorationTimeBonus(newAbility));
                    break;
            }
        }
        else
        {
            // Hiding the unused container covers caretakers that have only one job.
            container.gameObject.SetActive(false);
        }
    }

    public override void Back()
    {
        base.Back();
        OnBtnClosePopup();
    }

    public void OnBtnClosePopup()
    {
        ClosePopup();
    }
}
