/*
 * Builds the caretaker screen: the user's caretaker slots are grouped by job type, and each group
 * gets a job bar and a row of avatar cells. OnEnterView creates the bars and containers once and
 * keeps them in JobGroupDict. On every entry it rebuilds the cells, points the appointment
 * tutorial tooltip at a free cell and starts the show animation. The recruit button then pulses in
 * a loop. Click handlers share one rule: they do nothing while UIAnimation is playing. Unlocking a
 * locked slot spends coin, saves the slot and refreshes its group's cells.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    /// <summary>
    /// Shows caretaker slots by job type, lets the player unlock slots with coin and shows each
    /// job's total ability effect in a shared info panel.
    /// </summary>
    public class CaretakerView : DefaultAvatarCollectionView
    {
        /// <summary>
        /// Parameter key for the recruit button's starting scale, so that another view can hand
        /// back the scale the pulse had reached.
        /// </summary>
        public const string RecruitButtonScaleKey = "recruit_button_scale_key";

        public JobBar JobBarPrefab;
        public GameObject CollectionContentPrefab;
        public Transform Content;
        public NotifyIcon NotifyIcon;
        public CaretakerSkillInfoContainer TotalAbilityInfoContainer;
        public TutorialTooltip TutorialTooltipAppointCaretaker;
        public RectTransform BtnRecruitRoot;
        public UIAnimationClip UIAnimation;
        public LORVAFENScrollRect ScrollRect;

        #region Private Variables

        private ICaretakerController CaretakerController { get; set; }

        private ICaretakerService CaretakerService { get; set; }

        private INotificationController NotificationController { get; set; }

        private IRequestController RequestController { get; set; }

        private ITutorialController TutorialController { get; set; }

        private IMuseumUpgradeController MuseumUpgradeController { get; set; }

        /// <summary>
        /// Maps job type to its bar, container and slot data. It is built on the first OnEnterView
        /// and reused on later entries.
        /// </summary>
        private Dictionary<string, JobGroup> JobGroupDict { get; set; }

        private IUserDataService UserService { get; set; }

        private ICaretakerSkillController CaretakerSkillController { get; set; }

        /// <summary>
        /// The looping pulse on the recruit button; it is replaced whenever
        /// PlayRecruitButtonAnimation runs.
        /// </summary>
        private Sequence _recruitLoopSeq;
        /// <summary>
        /// Whether this entry played the show animation; it is passed on when opening the
        /// collection view.
        /// </summary>
        private bool _isShowAnimation;

        #endregion

        public override void Init()
        {
            CaretakerController = GameLogicController.Instance.CaretakerController;
            CaretakerService = GameLogicController.Instance.CaretakerService;
            UserService = GameLogicController.Instance.UserDataService;
            NotificationController = GameLogicController.Instance.NotificationController;
            RequestController = GameLogicController.Instance.RequestController;
            // Registers NotifyIcon under the "Caretaker" notification name.
            NotificationController.RegisterNotificationImage("Caretaker", NotifyIcon);
            TutorialController = GameLogicController.Instance.TutorialController;
            MuseumUpgradeController = GameLogicController.Instance.MuseumUpgradeController;
            CaretakerSkillController = GameLogicController.Instance.CaretakerSkillController;
        }

        public override void OnEnterView(Dictionary<string, object> param = null)
        {
            base.OnEnterView(param);

            // Bars and containers are made only once; later entries fill the existing containers
            // with new cells.
            if (JobGroupDict == null)
            {
                JobGroupDict = new Dictionary<string, JobGroup>();
                // Slots are sorted by sequence and then grouped, and GroupBy keeps first-seen
                // order, so groups come in the order of their lowest-sequence slot and each
                // group's slots stay in sequence order. The bar and its container are made one
                // after the other under Content, so each bar sits just above its own row.
                foreach (IGrouping<string, UserCaretakerSlot> group in CaretakerService.GetUserCaretakerSlotList().OrderBy(x => x.CaretakerSlot.Sequence).GroupBy(x => x.Type))
                {
                    JobBar jobBar = Instantiate(JobBarPrefab, Content).GetComponent<JobBar>();
                    GameObject content = Instantiate(CollectionContentPrefab, Content);
                    jobBar.SetJobType(group.Key);
                    jobBar.OnBtnInfoClickCb = OnJobBarInfoClicked;
                    jobBar.OnBtnInfoCloseClickCb = OnJobBarCloseClicked;
                    JobGroupDict.Add(group.Key, new JobGroup { JobBar = jobBar, DataList = group.Cast<IUserCaretakerSlot>().ToList(), Content = content.transform });
                }
            }

            foreach (string key in JobGroupDict.Keys)
            {
                // Only the first locked slot in a group can be unlocked. For example, with museum
                // level 4 and slots needing levels 1, 3 and 5, where the first is unlocked and the
                // second is locked, the second gets canUnlock true. The flag then turns false, so
                // the third gets false.
                bool allPreviousUnlocked = true;
                // The per-group list is replaced on every entry, so it holds only this entry's
                // cells.
                JobGroupDict[key].CellList = new List<AvatarCell>();
                foreach (IUserCaretakerSlot data in JobGroupDict[key].DataList)
                {
                    AvatarCell slot = GetCell();
                    slot.gameObject.SetActive(true);
                    slot.transform.SetParent(JobGroupDict[key].Content);
                    slot.transform.localScale = Vector3.one;
                    slot.SetCheckBusyState(RequestController.IsCharacterInRequest);
                    slot.OnClickCB = OnElementClicked;

                    slot.SetData(new CellContainer(data, data.UnlockMuseumLevel <= MuseumUpgradeController.MuseumLevel && allPreviousUnlocked), AvatarCell.ModeEnum.Position, key);
                    // The cell goes into both the base view's CellList and the group's own list.
                    CellList.Add(slot);

                    if (!slot.IsUnlocked)
                    {
                        allPreviousUnlocked = false;
                    }

                    JobGroupDict[key].CellList.Add(slot);
                }

                JobGroupDict[key].JobBar
                    .SetAmountText($"{CaretakerService.GetTotalAbility(key)}");
                JobGroupDict[key].JobBar.BtnInfo.gameObject.SetActive(true);
                JobGroupDict[key].JobBar.BtnClose.gameObject.SetActive(false);
            }

            // The tooltip targets the first unlocked, empty cell in the group matching the
            // tutorial caretaker's Type1. If there is none, the tooltip stays where it was.
            if (!TutorialController.IsTutorialFinished(TutorialFlag.AppointCaretaker))
            {
                IUserCaretaker tutorialCaretaker =
                    CaretakerController.GetUserCaretaker(TutorialController.TutorialGainCaretakerId);

                AvatarCell tutorialTarget = JobGroupDict[tutorialCaretaker.Type1].CellList
                    .FirstOrDefault(x => x.IsUnlocked && x.IsEmpty);

                if (tutorialTarget != null)
                {
                    TutorialTooltipAppointCaretaker.BtnTarget = tutorialTarget.BtnArea;

                    // The tooltip is parented under the cell's button so it moves with the scroll
                    // content, placed 100 units below it.
                    TutorialTooltipAppointCaretaker.transform.SetParent(tutorialTarget.BtnArea.transform);
                    TutorialTooltipAppointCaretaker.transform.localPosition = new Vector3(0, -100f, 0);
                }
            }
            else
            {
                TutorialTooltipAppointCaretaker.gameObject.SetActive(false);
            }

            UpdateTranslateText();
            TotalAbilityInfoContainer.gameObject.SetActive(false);

            if (param != null && param.ContainsKey(RecruitButtonScaleKey))
            {
                // The value must be a boxed float; any other boxed type fails this cast.
                float scale = (float)param[RecruitButtonScaleKey];
                BtnRecruitRoot.transform.localScale = new Vector3(scale, scale, 1f);
            }

            if (param != null && param.ContainsKey(IsPlayShowAnimationKey))
            {
                _isShowAnimation = (bool)param[IsPlayShowAnimationKey];
            }
            else
            {
                // Without the parameter, the show animation plays by default.
                _isShowAnimation = true;
            }

            if (_isShowAnimation)
            {
                // The recruit pulse starts only after the show animation finishes; the list is
                // also reset to the top.
                UIAnimation.PlayShowAnimation(() => { PlayRecruitButtonAnimation(); });
                ScrollRect.SetScrollToTop();
            }
            else
            {
                PlayRecruitButtonAnimation();
            }
        }

        public void OnCollectionClicked()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            // Passes the recruit button's current scale and the animation flag, so the collection
            // view can continue the same state.
            ViewManager.GoToCaretakerCollectionView(false, BtnRecruitRoot.transform.localScale.x, _isShowAnimation);
        }

        public override void OnElementClicked(AvatarCell targetSlot)
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            if (targetSlot.Data.IsUnlocked)
            {
                // An unlocked slot whose caretaker is busy in a request stops here; this override
                // does nothing else for unlocked slots.
                if (targetSlot.Data.CaretakerId > 0 &&
                    RequestController.IsCharacterInRequest("Caretaker", targetSlot.Data.CaretakerId, true))
                        return;
            }
            else
            {
                // A locked slot is bought outright with its UnlockCost in coin, then the saved
                // slot data is marked unlocked.
                if (UserService.CanSpend("Coin", targetSlot.Data.UnlockCost))
                {
                    UserService.Spend("Coin", targetSlot.Data.UnlockCost, true);
                    UserCaretakerSlot userCaretakerSlot = CaretakerService.GetUserCaretakerSlot(targetSlot.Data.CharacterSlotId);
                    userCaretakerSlot.IsUnlocked = true;
                    userCaretakerSlot.Save();
                    targetSlot.UpdateCell();

                    // Every cell in the group is refreshed, not only the clicked one, because
                    // unlocking one slot can change what the following slot shows.
                    if (JobGroupDict.ContainsKey(targetSlot.SlotType))
                    {
                        foreach (AvatarCell cell in JobGroupDict[targetSlot.SlotType].CellList)
                        {
                            cell.UpdateCell();
                        }
                    }
                }
                else
                {
                    // Shows the shortfall: with a cost of 500 and 320 coin, the popup gets 180.
                    ViewManager.ShowNotEnoughCurrencyPopup("Coin",
                                                           targetSlot.Data.UnlockCost - UserService.UserCoin);
                }
            }
        }

        public void OnHireCaretakerBannerClicked()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            ViewManager.GoToGachaView();
        }

        public void OnJobBarInfoClicked(JobBar jobBar)
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            TotalAbilityInfoContainer.gameObject.SetActive(true);
            // The panel is placed 20 units below the bar's info button by adding the bar's and the
            // button's local positions.
            TotalAbilityInfoContainer.transform.localPosition = jobBar.transform.localPosition +
                                                                jobBar.BtnInfo.transform.localPosition +
                                                                new Vector3(0f, -20f, 0f);
            // Moving it to last sibling draws the panel above the bars and rows.
            TotalAbilityInfoContainer.transform.SetAsLastSibling();
            TotalAbilityInfoContainer.TextDescription.text =
                TranslationService.GetTranslatedText($"UI_TotalAbilityEffectDesc_{jobBar.JobType}");
            TotalAbilityInfoContainer.TextDescriptionShort.text =
                TranslationService.GetTranslatedText($"UI_TotalAbilityEffectDescShort_{jobBar.JobType}");

            // The skill controller returns a fraction, which is shown as a whole percent; for
            // example, 0.12 becomes "12%". Other job types leave the previous value text in place.
            switch (jobBar.JobType)
            {
                case "Buyer":
                    TotalAbilityInfoContainer.TextCurrentValue.text =
                        $"{CaretakerSkillController.GetBuyArtifactDiscountPercent(CaretakerService.GetTotalAbility("Buyer")) * 100f:0}%";
                    break;
                case "Guard":
                    TotalAbilityInfoContainer.TextCurrentValue.text =
                        $"{CaretakerSkillController.GetGuardArtifactBonusPercent(CaretakerService.GetTotalAbility("Guard")) * 100f:0}%";
                    break;
                case "Seeker":
                    TotalAbilityInfoContainer.TextCurrentValue.text =
                        $"{CaretakerSkillController.GetExplorationDiscountPercent(CaretakerService.GetTotalAbility("Seeker")) * 100f:0}%";
                    break;
            }

            // Only the clicked bar shows its close button; every other bar shows its info button
            // again, so one panel serves all bars.
            foreach (JobGroup value in JobGroupDict.Values)
            {
                value.JobBar.BtnClose.gameObject.SetActive(value.JobBar == jobBar);
                value.JobBar.BtnInfo.gameObject.SetActive(value.JobBar != jobBar);
            }
        }

        public void OnJobBarCloseClicked(JobBar jobBar)
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            TotalAbilityInfoContainer.gameObject.SetActive(false);
            // Only this bar is reset; the other bars already show their info buttons.
            jobBar.BtnClose.gameObject.SetActive(false);
            jobBar.BtnInfo.gameObject.SetActive(true);
        }

        public override void Back()
        {
            base.Back();
            // Runs after base.Back and hides the view with its animation.
            OnClose();
        }

        public void OnClose()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            // The pulse is stopped before the hide animation starts; the view switches to the game
            // view only when that animation finishes.
            StopRecruitButtonAnimation();

            UIAnimation.PlayHideAnimation(() => { ViewManager.GoToGameView(); });
        }

        public void PlayRecruitButtonAnimation()
        {
            // An existing sequence is killed only while it is playing, before a new one is made.
            if (_recruitLoopSeq != null && _recruitLoopSeq.IsPlaying())
            {
                _recruitLoopSeq.Kill();
            }
            _recruitLoopSeq = DOTween.Sequence();
            // One cycle shrinks the button to 0.975 and grows it back to 1, each over 36 frames
            // converted to seconds. Infinite yoyo loops make it pulse without end.
            _recruitLoopSeq.Append(BtnRecruitRoot.DOScale(0.975f, LORVAFENEffect.FrameToSec(36)).SetEase(Ease.Linear));
            _recruitLoopSeq.Append(BtnRecruitRoot.DOScale(1f, LORVAFENEffect.FrameToSec(36)).SetEase(Ease.Linear));
            _recruitLoopSeq.SetLoops(-1, LoopType.Yoyo);
            _recruitLoopSeq.Play();
        }

        public void StopRecruitButtonAnimation()
        {
            if (_recruitLoopSeq != null && _recruitLoopSeq.IsPlaying())
            {
                // Kill(true) completes the sequence before killing it.
                _recruitLoopSeq.Kill(true);
            }
        }

        #region Inner Class

        /// <summary>
        /// Per-job-type record: the container row, its slot data in sequence order and the cells
        /// built on the latest entry.
        /// </summary>
        private class JobGroup
        {
            public Transform Content { get; set; }
            public List<IUserCaretakerSlot> DataList { get; set; }
            public JobBar JobBar;

            public List<AvatarCell> CellList { get; set; }
        }

        /// <summary>
        /// Adapts a caretaker slot to the avatar cell's data interface. Type1 and Type2 are always
        /// null and IsNew is always false. CanUnlock is fixed when the container is built during
        /// OnEnterView.
        /// </summary>
        private struct CellContainer : IAvatarCellData
        {
            private IUserCaretakerSlot _userCaretakerSlot;

            public CellContainer(IUserCaretakerSlot userCaretakerSlot, bool canUnlock)
            {
                _userCaretakerSlot = userCaretakerSlot;
                CanUnlock = canUnlock;
            }

            public int CaretakerId { get { return _userCaretakerSlot.CaretakerId; } }
            public string Icon { get { return _userCaretakerSlot.Icon; } }
            public bool IsUnlocked { get { return _userCaretakerSlot.IsUnlocked; } }
            public int CharacterSlotId { get { return _userCaretakerSlot.CaretakerSlotId; } }
            public int Rarity { get { return _userCaretakerSlot.Rarity; } }
            public string Type1 { get { return null; } }
            public string Type2 { get { return null; } }            
            public long UnlockCost { get { return _userCaretakerSlot.UnlockCost; } }
            public bool IsNew { get { return false; } }

            public bool CanUnlock { get; set; }
        }

        #endregion
    }
}
