/*
 * Renders one museum exhibit slot in one of three states: locked, empty, or holding an artifact.
 * It also shows the slot's caretaker, up to two skill icons and a skill tooltip. The owning view
 * calls Init once to hand over a skill lookup, a busy check and click callbacks, then calls
 * SetMapArtifactData and SetCaretaker on every refresh. The button handlers pass the element
 * itself back through those callbacks so the owner knows which slot was used. SetMapArtifactData
 * chooses the state method, and SetArtifact ends in RefreshLevel, which upgrade clicks call again
 * later. Tooltip state is a 1-based skill index that is reset to 0 whenever the tooltip hides.
 */
using System.Collections.Generic;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
  public class MuseumManageElementView : DefaultElementView
  {
    /// <summary>
    /// Number of skill icon slots. SetCaretaker maps only indices 0 and 1 to ImageSkillIcon1 and
    /// ImageSkillIcon2, so a caretaker's third and later skills get no icon.
    /// </summary>
    public const int MaxSkillCount = 2;

    public Text TextName;
    public Text TextLevel;
    public Text TextLevelMax;
    public Text TextIncome;
    public Text TextTime;
    public Text TextLockedTitle;
    public Text TextLockedDesc;

    public CollectionCell CollectionCell;
    public Image ImageAvailableBg;
    public Image ImageLockedBg;
    public Image ImageLevelBg;
    public Image ImageMaxLevelBg;
    public CaretakerCell CaretakerCell;

    public Image SkillContainer;
    public Image ImageSkillIcon1;
    public Image ImageSkillIcon2;

    public UIButton BtnUpgrade;
    public Button BtnArtifact;
    public Button BtnCaretaker;
    public UIButton BtnMuseumUpgrade;

    public Transform IncomeContainer;

    public GameObject TooltipContainer;
    public Image ImageTooltipArrow1;
    public Image ImageTooltipArrow2;
    public Text TextTooltipSkillName;
    public Text TextSkillTooltipSkillDesc;

    public Image ImageNameBarPart1;
    public Image ImageNameBarPart2;

    public Color NameBarPartNormalColor;
    public Color NameBarPartMaxLevelColor;

    public UIAnimationClip UIAnimation;

    private System.Action<MuseumManageElementView> _onClickArtifactCb;
    private System.Action<MuseumManageElementView> _onClickCaretakerCb;
    private System.Action<MuseumManageElementView> _onClickUpgradeCb;
    private System.Action _onClickMuseumUpgradeCb;
    private GameObject _divider;
    /// <summary>
    /// Holds 0 while no tooltip is open, otherwise the 1-based index (1 or 2) of the skill being
    /// shown. OnSkillTooltipShow compares against it to toggle the tooltip closed.
    /// </summary>
    private int _displayedTooltipSkillIndex;
    private System.Action<MuseumManageElementView> _onClickTooltipCb;

    private ICaretakerSkillController CaretakerSkillController
    {
      get;
      set;
    }

    public IUserMapArtifact UserMapArtifact
    {
      get;
      protected set;
    }

    public int ExhibitIndex
    {
      get;
      protected set;
    }

    public bool IsUnlocked
    {
      get;
      protected set;
    }

    /// <summary>
    /// Must run before any Set call, because the two cells need the atlas and translation service
    /// here. Until it runs the stored callbacks stay null and the On...Clicked handlers do nothing.
    /// checkFunc is given to CaretakerCell, which uses it for its busy state.
    /// </summary>
    public void Init(
      GameObject divider,
      ICaretakerSkillController caretakerSkillController,
      System.Action<MuseumManageElementView> onClickArtifactCb,
      System.Action<MuseumManageElementView> onClickCaretakerCb,
      System.Action<MuseumManageElementView> onClickUpgradeCb,
      System.Func<string, int, bool, bool> checkFunc,
      System.Action onClickMuseumUpgradeCb,
      System.Action<MuseumManageElementView> onClickTooltipCb)
    {
      this.CaretakerSkillController = caretakerSkillController;
      this._divider = divider;
      this.CollectionCell.Init(this.IconAtlas, this.TranslationService, false);
      this.CaretakerCell.Init(this.IconAtlas, this.TranslationService);
      this.CaretakerCell.SetCheckBusyState(checkFunc);
      this._onClickArtifactCb = onClickArtifactCb;
      this._onClickCaretakerCb = onClickCaretakerCb;
      this._onClickUpgradeCb = onClickUpgradeCb;
      this._onClickMuseumUpgradeCb = onClickMuseumUpgradeCb;
      this._onClickTooltipCb = onClickTooltipCb;
    }

    public void SetMapArtifactData(
      IUserMapArtifact data,
      bool isUnlocked,
      int exhibitIndex,
      bool isHighlightExhibit = false)
    {
      this.UserMapArtifact = data;
      this.ExhibitIndex = exhibitIndex;
      this.IsUnlocked = isUnlocked;
      // Locked wins over any data. When unlocked, an ArtifactId above 0 shows the artifact and 0
      // or below shows an empty spot. With unlocked but null data it only logs and leaves the
      // widgets as they were.
      if (!isUnlocked)
        this.SetLocked();
      else if (this.UserMapArtifact != null)
      {
        if (this.UserMapArtifact.ArtifactId > 0)
          this.SetArtifact(this.UserMapArtifact.UserArtifact);
        else
          this.SetEmpty();
      }
      else
        Debug.Log("error");
      // Closes any open tooltip without animation and resets the skill index. This keeps a reused
      // element from showing a stale tooltip after a refresh.
      this.HideTooltip(false);
    }

    /// <summary>
    /// A null caretaker turns the cell into the "available" state and hides every skill widget.
    /// Otherwise the icons are filled from the caretaker's skill id list.
    /// </summary>
    public void SetCaretaker(IUserCaretaker userCaretaker)
    {
      if (userCaretaker != null)
      {
        this.CaretakerCell.SetData(userCaretaker);
        this.SkillContainer.gameObject.SetActive(userCaretaker.CaretakerSkillList.Count > 0);
        List<int> caretakerSkillList = userCaretaker.CaretakerSkillList;
        for (int index = 0; index < MaxSkillCount; ++index)
        {
          Image image = null;
          switch (index)
          {
            case 0:
              image = this.ImageSkillIcon1;
              break;
            case 1:
              image = this.ImageSkillIcon2;
              break;
          }
          // For example, with one skill, index 0 activates icon 1 and index 1 hides icon 2. With
          // no skills, both are hidden along with the container.
          if (index < caretakerSkillList.Count)
          {
            image.gameObject.SetActive(true);
            // The sprite name is built from the skill's SkillType, looked up through the
            // controller by the skill id held in the caretaker's list.
            image.sprite = this.IconAtlas.GetSprite(string.Format("icon_skilltype_{0}_small", this.CaretakerSkillController.GetUserCaretakerSkill(caretakerSkillList[index]).SkillType));
          }
          else
            image.gameObject.SetActive(false);
        }
      }
      else
      {
        this.CaretakerCell.SetAvailable();
        this.SkillContainer.gameObject.SetActive(false);
        this.ImageSkillIcon1.gameObject.SetActive(false);
        this.ImageSkillIcon2.gameObject.SetActive(false);
      }
    }

    public void SetDividerScaleX(int scaleX)
    {
      if (!this._divider)
        return;
      // A scaleX of -1 mirrors the divider horizontally. The owning view alternates 1 and -1 by
      // row index.
      this._divider.transform.localScale = new Vector3((float) scaleX, 1f, 1f);
    }

    protected void SetArtifact(IUserArtifact userArtifact)
    {
      this.CollectionCell.SetData(userArtifact);
      this.ImageLockedBg.gameObject.SetActive(false);
      this.ImageAvailableBg.gameObject.SetActive(false);
      this.IncomeContainer.gameObject.SetActive(true);
      this.TextName.text = this.TranslationService.GetTranslatedText(string.Format("Artifact_{0}", userArtifact.Id));
      this.TextIncome.text = Converters.ShortenNumberText(userArtifact.ArtifactTapValue);
      // Income and time are written here with format argument 1. RefreshLevel, called below,
      // rewrites both and picks the time format from the cooldown value.
      this.TextTime.text = Converters.ShortTimeText((int) userArtifact.TapCooldownTime, 1);
      this.BtnUpgrade.gameObject.SetActive(true);
      this.TextLevel.gameObject.SetActive(true);
      this.CaretakerCell.gameObject.SetActive(true);
      // Must follow the activation of BtnUpgrade above. At max level RefreshLevel hides the button
      // again and shows the max-level badge instead.
      this.RefreshLevel();
      this.TextLockedTitle.gameObject.SetActive(false);
      this.TextLockedDesc.gameObject.SetActive(false);
      this.ImageLevelBg.gameObject.SetActive(true);
      this.BtnMuseumUpgrade.gameObject.SetActive(false);
      this.ImageNameBarPart1.gameObject.SetActive(true);
      this.ImageNameBarPart2.gameObject.SetActive(true);
      this.BtnArtifact.interactable = true;
    }

    protected void SetLocked()
    {
      this.TextName.text = this.TranslationService.GetTranslatedText("UI_Artifact_SpotLocked");
      // The collection cell is cleared and its hidden background is switched off, so only
      // ImageLockedBg marks the slot.
      this.CollectionCell.SetData(null);
      this.CollectionCell.ImageHiddenBg.gameObject.SetActive(false);
      this.ImageAvailableBg.gameObject.SetActive(false);
      this.ImageLockedBg.gameObject.SetActive(true);
      this.IncomeContainer.gameObject.SetActive(false);
      this.BtnUpgrade.gameObject.SetActive(false);
      this.TextLevel.gameObject.SetActive(false);
      this.CaretakerCell.gameObject.SetActive(false);
      this.TextLockedTitle.gameObject.SetActive(true);
      this.TextLockedTitle.text = this.TranslationService.GetTranslatedText("UI_Artifact_SpotLocked");
      this.TextLockedDesc.gameObject.SetActive(true);
      this.TextLockedDesc.text = this.TranslationService.GetTranslatedText("UI_Artifact_SpotLocked_Desc");
      this.ImageLevelBg.gameObject.SetActive(false);
      this.BtnMuseumUpgrade.gameObject.SetActive(true);
      this.ImageMaxLevelBg.gameObject.SetActive(false);
      this.ImageNameBarPart1.gameObject.SetActive(false);
      this.ImageNameBarPart2.gameObject.SetActive(false);
      // The artifact button is made non-interactable so a locked slot cannot open the swap popup.
      // BtnMuseumUpgrade is the only action offered.
      this.BtnArtifact.interactable = false;
      this.UpdateTranslateText();
    }

    protected void SetEmpty()
    {
      // An empty unlocked slot keeps the caretaker cell and artifact button usable, but has no
      // level, so the upgrade button and level text are hidden.
      this.TextName.text = this.TranslationService.GetTranslatedText("UI_Artifact_SpotAvailable");
      this.CollectionCell.SetData(null);
      this.ImageAvailableBg.gameObject.SetActive(true);
      this.ImageLockedBg.gameObject.SetActive(false);
      this.BtnUpgrade.gameObject.SetActive(false);
      this.TextLevel.gameObject.SetActive(false);
      this.CaretakerCell.gameObject.SetActive(true);
      this.IncomeContainer.gameObject.SetActive(true);
      // Both the income and time fields show the same dash placeholder until an artifact is
      // placed.
      this.TextIncome.text = this.TextTime.text = "- - -";
      this.TextLockedTitle.gameObject.SetActive(false);
      this.TextLockedDesc.gameObject.SetActive(false);
      this.ImageLevelBg.gameObject.SetActive(true);
      this.BtnMuseumUpgrade.gameObject.SetActive(false);
      this.ImageMaxLevelBg.gameObject.SetActive(false);
      this.ImageNameBarPart1.gameObject.SetActive(true);
      this.ImageNameBarPart2.gameObject.SetActive(true);
      this.BtnArtifact.interactable = true;
    }

    public void SetVisible(bool isVisible)
    {
      // The row's divider is shown or hidden with the row, so hidden rows leave no stray divider
      // lines.
      this.gameObject.SetActive(isVisible);
      if (!this._divider)
        return;
      this._divider.gameObject.SetActive(isVisible);
    }

    public void OnUpgradeClicked()
    {
      // Each handler does nothing if its callback was never set through Init.
      if (this._onClickUpgradeCb == null)
        return;
      this._onClickUpgradeCb(this);
    }

    public void OnArtifactClicked()
    {
      if (this._onClickArtifactCb == null)
        return;
      this._onClickArtifactCb(this);
    }

    public void OnCaretakerClicked()
    {
      if (this._onClickCaretakerCb == null)
        return;
      this._onClickCaretakerCb(this);
    }

    public void OnMuseumUpgradeClicked()
    {
      if (this._onClickMuseumUpgradeCb == null)
        return;
      this._onClickMuseumUpgradeCb();
    }

    /// <summary>
    /// Returns at once when the slot has no UserArtifact. A null NextLevelData means the artifact
    /// is at max level, which swaps the upgrade button for the max badge and switches the name-bar
    /// colours.
    /// </summary>
    public void RefreshLevel()
    {
      if (this.UserMapArtifact.UserArtifact == null)
        return;
      this.TextLevel.text = this.TranslationService.GetTranslatedText("UI_ArtifactLevel").Replace("[Amount]", this.UserMapArtifact.UserArtifact.UserLevel.ToString());
      if (this.UserMapArtifact.UserArtifact.NextLevelData != null)
      {
        this.BtnUpgrade.SetButtonState(true, UIConfig.UIButtonColor.Blue);
        // The button shows the next level's coin cost. The owning view checks and spends the same
        // CoinCost when the button is clicked.
        this.BtnUpgrade.SetCost("Coin", this.UserMapArtifact.UserArtifact.NextLevelData.CoinCost, null);
        this.TextLevel.text = this.TranslationService.GetTranslatedText("UI_ArtifactLevel").Replace("[Amount]", this.UserMapArtifact.UserArtifact.UserLevel.ToString());
        this.ImageMaxLevelBg.gameObject.SetActive(false);
        Color nameBarPartNormalColor = this.NameBarPartNormalColor;
        this.ImageNameBarPart2.color = nameBarPartNormalColor;
        this.ImageNameBarPart1.color = nameBarPartNormalColor;
      }
      else
      {
        this.BtnUpgrade.gameObject.SetActive(false);
        this.ImageMaxLevelBg.gameObject.SetActive(true);
        Color nameBarPartMaxLevelColor = this.NameBarPartMaxLevelColor;
        this.ImageNameBarPart2.color = nameBarPartMaxLevelColor;
        this.ImageNameBarPart1.color = nameBarPartMaxLevelColor;
        this.TextLevelMax.text = this.TranslationService.GetTranslatedText("UI_ArtifactLevelMax");
      }
      this.TextIncome.text = Converters.ShortenNumberText(this.UserMapArtifact.UserArtifact.ArtifactTapValue);
      // Format argument 1 is used when the cooldown is a whole multiple of 60, otherwise 2. For
      // example, 120 gives 1 and 90 gives 2.
      this.TextTime.text = Converters.ShortTimeText((int) this.UserMapArtifact.UserArtifact.TapCooldownTime, this.UserMapArtifact.UserArtifact.TapCooldownTime % 60f == 0f ? 1 : 2);
    }

    /// <summary>
    /// Toggles the tooltip: tapping the skill already shown closes it with animation. Any other
    /// index first notifies the owner and then shows that skill.
    /// </summary>
    public void OnSkillTooltipShow(int index)
    {
      if (this._displayedTooltipSkillIndex == index)
      {
        this.HideTooltip(true);
      }
      else
      {
        // Must run before ShowTooltip. The owner closes the previously recorded element's tooltip,
        // which may be this element, and resetting the index there is then undone by ShowTooltip.
        this._onClickTooltipCb(this);
        this.ShowTooltip(index);
      }
    }

    /// <summary>
    /// index is 1-based, matching the icon numbers. An index above the caretaker's skill count, or
    /// a missing artifact or caretaker, leaves the tooltip unchanged.
    /// </summary>
    public void ShowTooltip(int index)
    {
      if (this.UserMapArtifact != null && this.UserMapArtifact.UserCaretaker != null && index <= this.UserMapArtifact.UserCaretaker.CaretakerSkillList.Count)
      {
        IUserCaretakerSkill userCaretakerSkill = this.CaretakerSkillController.GetUserCaretakerSkill(this.UserMapArtifact.UserCaretaker.CaretakerSkillList[index - 1]);
        if (userCaretakerSkill != null)
        {
          this.TooltipContainer.gameObject.SetActive(true);
          this.UIAnimation.PlayAnimation(3, "openTooltip", null, null);
          this.TextTooltipSkillName.text = this.TranslationService.GetTranslatedText(string.Format("CaretakerSkill_Name_{0}", userCaretakerSkill.CaretakerSkillId));
          // The description fills [Amount] with SkillValue as a percentage and [Name] with the
          // translated target location. For example, a SkillValue of 0.125 becomes "12.5%", and
          // 0.15 becomes "15%".
          this.TextSkillTooltipSkillDesc.text = this.TranslationService.GetTranslatedText(string.Format("CaretakerSkillType_Description_{0}", userCaretakerSkill.CaretakerSkill.SkillType)).Replace("[Amount]", string.Format("{0:0.##}%", userCaretakerSkill.SkillValue * 100f)).Replace("[Name]", this.TranslationService.GetTranslatedText(string.Format("ExploreLocation_{0}", userCaretakerSkill.CaretakerSkill.TargetId)));
          // Only the arrow under the chosen icon is shown, so the tooltip points at skill 1 or
          // skill 2.
          this.ImageTooltipArrow1.gameObject.SetActive(index == 1);
          this.ImageTooltipArrow2.gameObject.SetActive(index == 2);
        }
        // Recorded even when the skill lookup returned null, so a second tap on the same index
        // still counts as a toggle.
        this._displayedTooltipSkillIndex = index;
      }
    }

    public void HideTooltip(bool animation = false)
    {
      // Cleared before any animation starts, so a tap made during the close animation already
      // counts as opening a new skill.
      this._displayedTooltipSkillIndex = 0;
      // With animation, the container is deactivated only in the close animation's completion
      // callback. Without it, the container is deactivated at once.
      if (animation)
        this.UIAnimation.PlayAnimation(4, "closeTooltip", new System.Action(() => this.TooltipContainer.gameObject.SetActive(false)), null);
      else
        this.TooltipContainer.gameObject.SetActive(false);
    }
  }
}
