/*
 * Drives the museum management screen: a list of exhibit rows under Content, separated by divider
 * lines. Init fetches controllers from GameLogicController.Instance and creates a leading divider.
 * OnEnterView then reuses or creates one row and one divider per user map artifact and fills each
 * row. It also colours the dividers around the current exhibit, applies the visibility and
 * tutorial rules, and may play show animations. Row callbacks come back here to open popups,
 * switch views or spend coins on upgrades. Those handlers do nothing while UIAnimation is playing,
 * and only one row's skill tooltip is tracked as open.
 */
using System;
using System.Collections.Generic;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
  public class MuseumManageView : DefaultView
  {
    /// <summary>
    /// The key OnEnterView looks for in its parameter dictionary. Its value is cast to int.
    /// </summary>
    public const string ExhibitIdKey = "exhibit_id";

    public MuseumManageElementView MuseumManageElementPrefab;
    public DividerLine DividerPrefab;
    public Transform Content;
    public NotifyIcon NotifyIcon;

    public TutorialTooltip TutorialTooltipGoToPlaceArtifact;
    public TutorialTooltip TutorialTooltipAppointCaretaker;

    public Color DividerDefaultColor;
    public Color DividerHighlightColor;

    public UIAnimationClip UIAnimation;

    public LORVAFENScrollRect ScrollRect;

    /// <summary>
    /// Taken from the entry parameters and kept when a later entry omits it. A value of 0 leaves
    /// every divider in the default colour. The swap popups pass it back when they reopen this
    /// view.
    /// </summary>
    private int _currentExhibitId;

    /// <summary>
    /// Index 0 is the leading divider made in Init and has no row. The divider at index k+1 belongs
    /// to the row at index k.
    /// </summary>
    private List<DividerLine> _dividerList;

    private bool _isShowAnimation;

    /// <summary>
    /// The row whose skill tooltip may be open. It is replaced on each tooltip request and closed
    /// on leaving the view.
    /// </summary>
    private MuseumManageElementView _displayedTooltipElement;

    public List<MuseumManageElementView> ElementList
    {
      get;
      protected set;
    }

    private IArtifactController ArtifactController
    {
      get;
      set;
    }

    private INotificationController NotificationController
    {
      get;
      set;
    }

    private ITutorialController TutorialController
    {
      get;
      set;
    }

    private ICaretakerController CaretakerController
    {
      get;
      set;
    }

    private IRequestController RequestController
    {
      get;
      set;
    }

    private IUserDataService UserService
    {
      get;
      set;
    }

    private IArtifactUpgradeController ArtifactUpgradeController
    {
      get;
      set;
    }

    private ICaretakerSkillController CaretakerSkillController
    {
      get;
      set;
    }

    private IMuseumUpgradeController MuseumUpgradeController
    {
      get;
      set;
    }

    /// <summary>
    /// Must run before OnEnterView, which relies on these controllers and on both lists being
    /// created here.
    /// </summary>
    public override void Init()
    {
      this.ArtifactController = GameLogicController.Instance.ArtifactController;
      this.NotificationController = GameLogicController.Instance.NotificationController;
      this.TutorialController = GameLogicController.Instance.TutorialController;
      this.NotificationController.RegisterNotificationImage("Artifact", this.NotifyIcon);
      this.CaretakerController = GameLogicController.Instance.CaretakerController;
      this.RequestController = GameLogicController.Instance.RequestController;
      this.UserService = GameLogicController.Instance.UserDataService;
      this.ArtifactUpgradeController = GameLogicController.Instance.ArtifactUpgradeController;
      this.CaretakerSkillController = GameLogicController.Instance.CaretakerSkillController;
      this.MuseumUpgradeController = GameLogicController.Instance.MuseumUpgradeController;
      this._dividerList = new List<DividerLine>();
      this.ElementList = new List<MuseumManageElementView>();
      // The leading divider sits above the first row and belongs to no element, so it is never
      // hidden by SetVisible.
      this._dividerList.Add(UnityEngine.Object.Instantiate<GameObject>(this.DividerPrefab.gameObject, this.Content).GetComponent<DividerLine>());
    }

    public override void OnEnterView(Dictionary<string, object> param = null)
    {
      base.OnEnterView(param);
      if (param != null && param.ContainsKey("exhibit_id"))
        this._currentExhibitId = (int) param["exhibit_id"];
      List<IUserMapArtifact> mapArtifactList = this.ArtifactController.GetUserMapArtifactList();
      // Rows are pooled: a new row and its divider are created only when the list is shorter than
      // the artifact list. Existing rows are refilled on every entry.
      for (int index = 0; index < mapArtifactList.Count; ++index)
      {
        if (index >= this.ElementList.Count)
        {
          MuseumManageElementView element = UnityEngine.Object.Instantiate<MuseumManageElementView>(this.MuseumManageElementPrefab, this.Content).GetComponent<MuseumManageElementView>();
          DividerLine divider = UnityEngine.Object.Instantiate<GameObject>(this.DividerPrefab.gameObject, this.Content).GetComponent<DividerLine>();
          this._dividerList.Add(divider);
          // The busy check passed in is RequestController.IsCharacterInRequest. The tooltip
          // callback routes into OnShowSkillTooltip so this view can close the previous tooltip.
          element.Init(divider.gameObject, this.CaretakerSkillController, new Action<MuseumManageElementView>(this.OnArtifactSlotClicked), new Action<MuseumManageElementView>(this.OnCaretakerSlotClicked), new Action<MuseumManageElementView>(this.OnUpgradeClicked), new Func<string, int, bool, bool>(this.RequestController.IsCharacterInRequest), new Action(this.OnMuseumUpgradeClicked), new Action<MuseumManageElementView>(this.OnShowSkillTooltip));
          this.ElementList.Add(element);
        }
        this.ElementList[index].SetMapArtifactData(mapArtifactList[index], mapArtifactList[index].IsUnlocked, mapArtifactList[index].ExhibitIndex, mapArtifactList[index].ExhibitIndex == this._currentExhibitId);
        this.ElementList[index].SetCaretaker(this.CaretakerController.GetUserCaretaker(mapArtifactList[index].CaretakerId));
        // Alternates mirroring by row. For example, row 0 gets 1, row 1 gets -1 and row 2 gets 1.
        this.ElementList[index].SetDividerScaleX(index % 2 == 0 ? 1 : -1);
      }
      // Divider indices equal to the exhibit id or one less are highlighted. For example, an
      // exhibit id of 3 highlights dividers 2 and 3, and 0 leaves all of them default.
      for (int index = 0; index < this._dividerList.Count; ++index)
      {
        if (this._currentExhibitId == 0)
          this._dividerList[index].ImageLine.color = this.DividerDefaultColor;
        else
          this._dividerList[index].ImageLine.color = index == this._currentExhibitId || index == this._currentExhibitId - 1 ? this.DividerHighlightColor : this.DividerDefaultColor;
      }
      this.UpdateVisibility();
      this.UpdateTranslateText();
      // Runs after UpdateVisibility and overrides it. While either tutorial is unfinished, only
      // the first row stays visible, and both tutorial tooltips are parented 100 units below its
      // two buttons.
      if (!this.TutorialController.IsTutorialFinished(TutorialFlag.GoToPlaceArtifact) || !this.TutorialController.IsTutorialFinished(TutorialFlag.AppointCaretaker))
      {
        for (int index = 0; index < this.ElementList.Count; ++index)
        {
          if (index == 0)
          {
            this.TutorialTooltipGoToPlaceArtifact.BtnTarget = this.ElementList[index].BtnArtifact;
            this.TutorialTooltipGoToPlaceArtifact.transform.SetParent(this.ElementList[index].BtnArtifact.transform);
            this.TutorialTooltipGoToPlaceArtifact.transform.localPosition = new Vector3(0.0f, -100f, 0.0f);
            this.TutorialTooltipGoToPlaceArtifact.Register();
            this.TutorialTooltipAppointCaretaker.BtnTarget = this.ElementList[index].BtnCaretaker;
            this.TutorialTooltipAppointCaretaker.transform.SetParent(this.ElementList[index].BtnCaretaker.transform);
            this.TutorialTooltipAppointCaretaker.transform.localPosition = new Vector3(0.0f, -100f, 0.0f);
            this.TutorialTooltipAppointCaretaker.Register();
          }
          else
            this.ElementList[index].SetVisible(false);
        }
      }
      // Show animations default to on when the parameter is absent. The flag is kept so the
      // collection view can be opened with the same setting.
      if (param != null && param.ContainsKey(IsPlayShowAnimationKey))
        this._isShowAnimation = (bool) param[IsPlayShowAnimationKey];
      else
        this._isShowAnimation = true;
      if (!this._isShowAnimation)
        return;
      for (int index = 0; index < this.ElementList.Count; ++index)
      {
        // Only active rows animate, so rows hidden by the visibility or tutorial rules are
        // skipped.
        if (this.ElementList[index].isActiveAndEnabled)
        {
          this.ElementList[index].UIAnimation.PlayShowAnimation(null, null);
        }
      }
      this.UIAnimation.PlayShowAnimation(null, null);
      this.ScrollRect.SetScrollToTop();
    }

    /// <summary>
    /// Rows stay visible up to and including the first locked row, and every row after it is
    /// hidden. For example, with unlocked, unlocked, locked, locked, the first three show. If the
    /// museum has no next upgrade level, each locked row is hidden too, leaving two.
    /// </summary>
    public void UpdateVisibility()
    {
      bool isVisible = true;
      bool isGoToNextLevel = this.MuseumUpgradeController.GetUserMuseumUpgrade(MuseumUpgradeType.MuseumUpgradeId).NextLevel != null;
      foreach (MuseumManageElementView element in this.ElementList)
      {
        element.SetVisible(isVisible);
        if (!element.IsUnlocked)
        {
          isVisible = false;
          if (!isGoToNextLevel)
            element.SetVisible(false);
        }
      }
    }

    public void OnCollectionButtonClicked()
    {
      if (this.UIAnimation.IsPlaying)
        return;
      // Passes the stored show-animation flag on to the collection view.
      this.ViewManager.GoToArtifactCollectionView(false, this._isShowAnimation);
      this.SoundManager.Play("LORVAFEN_SFX_GENERAL_OpenPanel", 0.0f);
    }

    private void OnArtifactSlotClicked(MuseumManageElementView obj)
    {
      if (this.UIAnimation.IsPlaying)
        return;
      // When the popup finishes, this view is reopened with the current exhibit id and show
      // animations off, so every row is refilled.
      this.ViewManager.ShowArtifactSwapPopup(obj.ExhibitIndex, index => this.ViewManager.GoToMuseumManageView(this._currentExhibitId, false));
    }

    private void OnCaretakerSlotClicked(MuseumManageElementView obj)
    {
      // Also ignored while the caretaker cell's busy tag is visible in the hierarchy.
      if (this.UIAnimation.IsPlaying || obj.CaretakerCell.ImageBusyTagBg.gameObject.activeInHierarchy)
        return;
      this.ViewManager.ShowCaretakerSwapPopup(obj.ExhibitIndex, index => this.ViewManager.GoToMuseumManageView(this._currentExhibitId, false));
    }

    private void OnUpgradeClicked(MuseumManageElementView obj)
    {
      if (this.UIAnimation.IsPlaying)
        return;
      // Without a next level the artifact is maxed and nothing happens.
      ArtifactLevel nextLevelData = obj.UserMapArtifact.UserArtifact.NextLevelData;
      if (nextLevelData == null)
        return;
      // Checks the coins first, then spends them, and only then upgrades. obj.RefreshLevel must
      // come after the upgrade to read the new level and cost. When coins are short, a popup shows
      // how many more are needed.
      if (this.UserService.CanSpend("Coin", nextLevelData.CoinCost))
      {
        this.UserService.Spend("Coin", nextLevelData.CoinCost, true);
        this.ArtifactUpgradeController.Upgrade(obj.UserMapArtifact.ExhibitIndex);
        obj.RefreshLevel();
        this.SoundManager.Play("LORVAFEN_SFX_GENERAL_OpenPanel", 0.0f);
      }
      else
        this.ViewManager.ShowNotEnoughCurrencyPopup("Coin", this.UserService.GetNeededAmount("Coin", nextLevelData.CoinCost), index => { });
    }

    private void OnMuseumUpgradeClicked()
    {
      if (this.UIAnimation.IsPlaying)
        return;
      this.ViewManager.GoToMuseumUpgradeView();
    }

    public override void Back()
    {
      // Back also runs the close sequence, so both exits close the tooltip and play the hide
      // animations.
      base.Back();
      this.OnClose();
    }

    public void OnClose()
    {
      // The tooltip is closed without animation before the busy check, so it closes even when the
      // rest is skipped.
      if (this._displayedTooltipElement)
        this._displayedTooltipElement.HideTooltip(false);
      if (this.UIAnimation.IsPlaying)
        return;
      for (int index = 0; index < this.ElementList.Count; ++index)
      {
        if (this.ElementList[index].isActiveAndEnabled)
        {
          this.ElementList[index].UIAnimation.PlayHideAnimation(null, false);
        }
      }
      // The switch to the game view happens only in the view's hide-animation completion callback,
      // after the rows have started hiding.
      this.UIAnimation.PlayHideAnimation(new Action(() => this.ViewManager.GoToGameView()), true);
    }

    public override void UpdateTranslateText()
    {
      base.UpdateTranslateText();
      // Rows share the translation refresh, so text in pooled rows is updated with the view.
      foreach (MuseumManageElementView element in this.ElementList)
        element.UpdateTranslateText();
    }

    /// <summary>
    /// The previous tooltip is closed without animation before the new row is recorded. If it is
    /// the same row, the row's ShowTooltip reopens it right after.
    /// </summary>
    public void OnShowSkillTooltip(MuseumManageElementView element)
    {
      if (this._displayedTooltipElement)
        this._displayedTooltipElement.HideTooltip(false);
      this._displayedTooltipElement = element;
    }

    public override bool IsBusy()
    {
      // Reports busy for as long as the view animation plays, the same condition that makes the
      // click handlers above return early.
      return this.UIAnimation.IsPlaying;
    }
  }
}
