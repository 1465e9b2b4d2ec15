/*
 * Shows a popup for one caretaker: its name, description, rarity, ability total and job icons,
 * plus a grid of the user's presents that match the caretaker's present type. The grid has one
 * cell per unit of quantity, sorted by rarity. Init must run first, because it fetches the
 * controllers and creates PresentCellList. PresentCellList is a pool: ShowPopup creates cells only
 * when more are needed, reuses them on later showings and hides the surplus. Selecting cells calls
 * back into OnElementClicked, which refreshes the upgrade button and previews a stat range.
 * OnUpgradeButtonClicked sends the selected present ids to the upgrade controller and opens a
 * result popup. Every click handler does nothing while the show or hide animation is playing.
 */
using System.Collections.Generic;
using System.Linq;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using static LORVAFEN.UI.UIConfig;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class CaretakerInfoView : Popup
    {
        /// <summary>
        /// Parameter key whose value must be a boxed int. The direct cast in ShowPopup throws if
        /// any other type is stored under it.
        /// </summary>
        public const string CaretakerIdKey = "caretaker_id";
        public const string OnBackCallbackKey = "on_back_callback";
        
        /// <summary>
        /// Template cloned under Content whenever the pool needs one more cell than it holds.
        /// </summary>
        public LORVAFEN.UI.PresentCell PresentCellPrefab;
        public LORVAFEN.UI.TitleContainer TitleContainer;
        public Text TextName;
        public LORVAFEN.UI.RarityBar RarityBar;
        public Text TextDescription;
        public Text TextSkillName;
        public Text TextSkillDescription;
        public Text TextAbilityStat;
        /// <summary>
        /// Interactable and green only while at least one pooled cell is selected. Hidden entirely
        /// when the user does not own the caretaker.
        /// </summary>
        public LORVAFEN.UI.UIButton BtnUpgrade;
        /// <summary>
        /// Shown in place of BtnUpgrade for a caretaker the user does not own.
        /// </summary>
        public Image ImageUpgradeLocked;
        public LORVAFEN.UI.CharacterContainer CharacterContainer;
        public LORVAFEN.UI.CaretakerInfoJobIcon JobIcon1;
        public LORVAFEN.UI.CaretakerInfoJobIcon JobIcon2;
        public LORVAFEN.UI.PresentCell FavoritePresentCell;
        
        // Section Ability Info
        public Image ImageAbilityInfoBg;
        /// <summary>
        /// Filled from the caretaker's Type1 by OnAbilityInfoClicked.
        /// </summary>
        public LORVAFEN.UI.CaretakerSkillInfoContainer SkillInfoContainer1;
        /// <summary>
        /// Filled from the caretaker's Type2 by OnAbilityInfoClicked.
        /// </summary>
        public LORVAFEN.UI.CaretakerSkillInfoContainer SkillInfoContainer2;
        /// <summary>
        /// Its IsPlaying flag makes each click handler return early, so input is ignored during
        /// show and hide.
        /// </summary>
        public UIAnimationClip UIAnimation;
        
        
        /// <summary>
        /// Parent transform for every pooled present cell.
        /// </summary>
        public Transform Content;
        public ScrollRect ScrollRect;

        
		//controller and helper list
        private List<LORVAFEN.UI.PresentCell> PresentCellList { get; set; }
        /// <summary>
        /// The controller properties are assigned in Init from the shared GameLogicController
        /// instance. Nothing else sets them.
        /// </summary>
        private ICharacterController CharacterController { get; set; }
        private ICaretakerController CaretakerController { get; set; }
        private ICaretakerUpgradeController CaretakerUpgradeController { get; set; }
        private INotificationController NotificationController { get; set; }
        private ICaretakerSkillController CaretakerSkillController { get; set; }
		
		/// <summary>
		/// Caretaker record fetched by ShowPopup. The click handlers read it later, and the upgrade
		/// handler reads AbilityStatTotal from this same object before and after the upgrade call.
		/// </summary>
		private IUserCaretaker UserCaretaker { get; set; }
		
        /// <summary>
        /// Caches controllers and creates the empty cell pool. The character container and favorite
        /// cell get their one-time setup here rather than on every show.
        /// </summary>
        public override void Init()
        {
            CharacterController = GameLogicController.Instance.CharacterController;
            CaretakerController = GameLogicController.Instance.CaretakerController;
            CaretakerUpgradeController = GameLogicController.Instance.CaretakerUpgradeController;
            NotificationController = GameLogicController.Instance.NotificationController;
            CaretakerSkillController = GameLogicController.Instance.CaretakerSkillController;

            PresentCellList = new List<LORVAFEN.UI.PresentCell>();
            
            CharacterContainer.Init(GameLogicController.Instance.CharacterController);
            FavoritePresentCell.Init(ViewManager.GetIconAtlas());
        }
        
        /// <summary>
        /// Fills every widget when the parameters carry a caretaker id. The job icons, favorite
        /// present and ability panel are set on every call from whatever UserCaretaker currently
        /// holds.
        /// </summary>
        public override void ShowPopup(Dictionary<string, object> param = null)
		{
            if (param != null)
            {
                if (param.ContainsKey(CaretakerIdKey))
                {
                    // Unboxes the id. A value stored under this key that is not an int throws
                    // InvalidCastException here.
                    int caretakerId = (int)param[CaretakerIdKey];

                    TitleContainer.SetText(TranslationService.GetTranslatedText("UI_CaretakerInfo_Title"));

                    UserCaretaker = CaretakerController.GetUserCaretaker(caretakerId);
                    TextName.text = TranslationService.GetTranslatedText($"Character_{UserCaretaker.CaretakerId}");
                    TextDescription.text = TranslationService.GetTranslatedText($"CaretakerDesc_{UserCaretaker.CaretakerId}");
                    TextAbilityStat.text = UserCaretaker.AbilityStatTotal.ToString();
                    RarityBar.SetRarity(UserCaretaker.Rarity);
                    
                    // Resets the button to disabled grey before the cells are refilled.
                    // UpdateUpgradeButtonState below then recomputes it from the actual selection.
                    BtnUpgrade.SetButtonState(false,  UIButtonColor.Grey);

                    // On the first view of a new caretaker, marks it seen and reports the view to
                    // the notification controller under the "Caretaker" category.
                    if (UserCaretaker.IsNew)
                    {
                        CaretakerController.SetCaretakerSeen(UserCaretaker.CaretakerId);
                        NotificationController.OnView("Caretaker", UserCaretaker.CaretakerId);
                    }
	            
                    CharacterContainer.LoadCharacter(caretakerId);
                    // Unowned caretakers are drawn at 20% brightness (RGB 0.2) rather than full
                    // white.
                    CharacterContainer.SetColor(UserCaretaker.IsOwned ? Color.white : new Color(0.2f, 0.2f, 0.2f));

                    // Keeps only presents of the caretaker's present type, ordered from highest
                    // rarity down.
                    List<IUserPresent> presentList = CaretakerUpgradeController.GetUserPresentList().Where(x => x.Type == UserCaretaker.PresentType)
                        .OrderByDescending(x => x.Rarity).ToList();

                    // Running cell position across all presents. For example, presents with
                    // quantities 2 and 1 fill cells 0, 1 and 2, with the first present occupying
                    // two cells.
                    int index = 0;
                    for (int i = 0; i < presentList.Count; i++)
                    {
                        for (int j = 0; j < presentList[i].Quantity; j++) {
                            // The pool grows one cell at a time, only when the running position
                            // reaches its current size.
                            if (index >= PresentCellList.Count)
                            {
                                LORVAFEN.UI.PresentCell cell = Instantiate(PresentCellPrefab, Content).GetComponent<LORVAFEN.UI.PresentCell>();
                                PresentCellList.Add(cell);
                                cell.Init(ViewManager.GetIconAtlas());
                                // Routes every cell click to OnElementClicked so selection changes
                                // update the button and the preview.
                                cell.OnClickCB = OnElementClicked;
                            }

                            // The same present object is assigned to each of its Quantity cells.
                            // Ownership is passed in negated.
                            PresentCellList[index].SetData(presentList[i], !UserCaretaker.IsOwned, true);
                            PresentCellList[index].gameObject.SetActive(true);
                            // Clears any selection left on a reused cell from an earlier showing.
                            PresentCellList[index].SetSelection(false);
                            // For an unowned caretaker the blocker image is shown over every cell.
                            PresentCellList[index].ImageBlocker.gameObject.SetActive(!UserCaretaker.IsOwned);
                            index++;
                        }
                    }

                    // Hides pool cells beyond this caretaker's present count, which are left over
                    // from a showing that needed more.
                    for (; index < PresentCellList.Count; index++)
                    {
                        PresentCellList[index].gameObject.SetActive(false);
                    }

                    UpdateUpgradeButtonState();

                    BtnUpgrade.gameObject.SetActive(UserCaretaker.IsOwned);
                    ImageUpgradeLocked.gameObject.SetActive(!UserCaretaker.IsOwned);
                    
                    // A normalized position of (0, 1) is the top of the scroll area, so the grid
                    // starts scrolled to the top.
                    ScrollRect.normalizedPosition = new Vector2(0, 1);
                }
            }

            // Runs outside the parameter check and reads UserCaretaker as set by this call or by
            // an earlier one.
            JobIcon1.SetJobIcon(UserCaretaker.Type1);
            JobIcon2.SetJobIcon(UserCaretaker.Type2);
            FavoritePresentCell.SetSprite(UserCaretaker.FavoritePresentIcon);
            
            // Reset the Ability Info container to hide
            ImageAbilityInfoBg.gameObject.SetActive(false);

            // Refreshes the translated texts before the show animation starts.
            UpdateTranslateText();
            UIAnimation.PlayShowAnimation(null);
		}

        /// <summary>
        /// Recomputes the button state, then collects the present ids of all selected cells and
        /// asks the upgrade controller for a two-element stat range. With no selection it shows the
        /// plain total. Otherwise it shows the total plus each end of the range in green; for
        /// example, a total of 50 and a range of {3, 7} shows "53 ~ 57".
        /// </summary>
        public void OnElementClicked(LORVAFEN.UI.PresentCell cell)
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }
            
            // Update skill icon and button state
            UpdateUpgradeButtonState();

            // Preview total stat
            List<int> presentIdList = PresentCellList
                .Where(x => x.IsSelected)
                .Select(x => x.UserPresent.PresentId)
                .ToList();

            // The preview is requested even when the id list is empty. Its result is only used in
            // the non-empty branch.
            int[] statRange = CaretakerUpgradeController.PreviewCaretakerStatUpgrade(UserCaretaker.CaretakerId, presentIdList);
            if (presentIdList.Count == 0)
            {
                TextAbilityStat.text = UserCaretaker.AbilityStatTotal.ToString();
            }
            else
            {
                TextAbilityStat.text = $"<color=#2fff6a>{UserCaretaker.AbilityStatTotal + statRange[0]} ~ {UserCaretaker.AbilityStatTotal + statRange[1]}</color>";
            }
        }

        /// <summary>
        /// Collects the ids of the selected cells, clears and hides those cells, and calls the
        /// upgrade. It reads AbilityStatTotal from the same UserCaretaker object before and after
        /// the call, then passes both values to the result popup.
        /// </summary>
        public void OnUpgradeButtonClicked()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }
            
            int statBefore = UserCaretaker.AbilityStatTotal;
            List<int> presentIdList = new List<int>();
            foreach (LORVAFEN.UI.PresentCell cell in PresentCellList)
            {
                if (cell.IsSelected)
                {
                    presentIdList.Add(cell.UserPresent.PresentId);
                    // Emptied cells stay in the pool hidden until the next ShowPopup assigns them
                    // data again.
                    cell.SetData(null, false, true);
                    cell.gameObject.SetActive(false);
                }
            }

            CaretakerUpgradeController.UpgradeCaretaker(UserCaretaker.CaretakerId, presentIdList);
            int statAfter = UserCaretaker.AbilityStatTotal;
            
            TextAbilityStat.text = UserCaretaker.AbilityStatTotal.ToString();
            // Runs after the selected cells were emptied, so the button reflects the remaining
            // selection.
            UpdateUpgradeButtonState();
            
            // The result popup receives the caretaker id and the before and after totals. Its
            // callback returns without acting.
            ViewManager.ShowCaretakerUpgradeResultPopup(UserCaretaker.CaretakerId, statBefore, statAfter, index =>
            {
                return;
            });
        }

        /// <summary>
        /// Plays the hide animation. Its completion callback unloads the character and then closes
        /// the popup.
        /// </summary>
        public void OnCrossButtonClicked()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }
            
            UIAnimation.PlayHideAnimation(() =>
            {
                CharacterContainer.UnloadCharacter();
                ClosePopup();
            });
        }
        
        /// <summary>
        /// Derives both interactability and color from a single check: whether any pooled cell is
        /// selected.
        /// </summary>
        private void UpdateUpgradeButtonState()
        {
            bool hasPresentSelected = PresentCellList.Any(x => x.IsSelected);
            BtnUpgrade.SetButtonState(hasPresentSelected, hasPresentSelected ? UIButtonColor.Green : UIButtonColor.Grey);
        }    
        
        /// <summary>
        /// Shows the container only for a non-empty job name. Icon, description and short
        /// description come from translation keys built on that name. The current value depends on
        /// the job: Buyer and Guard results are multiplied by 100, while Seeker is printed as
        /// returned. For example, a Buyer chance of 0.125 shows "12.5%". The "0.##" format keeps at
        /// most two decimals. Any other job name leaves TextCurrentValue unchanged.
        /// </summary>
        private void SetSkillInfoContainerData(LORVAFEN.UI.CaretakerSkillInfoContainer container, string job, int ability)
        {
            // Check if caretaker has this job
            if (!string.IsNullOrEmpty(job))
            {
                container.gameObject.SetActive(true);
                // Set Data
                container.JobIcon.SetJob(job);
                container.TextDescription.text = TranslationService.GetTranslatedText($"UI_AbilityEffectDesc_{job}");
                container.TextDescriptionShort.text = TranslationService.GetTranslatedText($"UI_AbilityEffectDescShort_{job}");

                // Set current Value (number percentage)
                switch (job)
                {
                    case "Buyer":
                        container.TextCurrentValue.text = $"{CaretakerSkillController.GetBuyArtifactChance(ability) * 100:0.##}%";
                        break;
                    case "Guard":
                        container.TextCurrentValue.text = $"{CaretakerSkillController.GetGuardArtifactRetrieveTimeBonusPercent(ability) * 100:0.##}%";
                        break;
                    case "Seeker":
                        container.TextCurrentValue.text = $"{CaretakerSkillController.GetExplorationTimeBonus(ability):0.##}%";
                        break;
                }
            }
            else
            {
                // A null or empty job hides the container.
                container.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Opens the ability panel and fills both job containers, passing AbilityStatTotal as the
        /// ability input for each.
        /// </summary>
        public void OnAbilityInfoClicked()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            ImageAbilityInfoBg.gameObject.SetActive(true);
            SetSkillInfoContainerData(SkillInfoContainer1, UserCaretaker.Type1, UserCaretaker.AbilityStatTotal);
            SetSkillInfoContainerData(SkillInfoContainer2, UserCaretaker.Type2, UserCaretaker.AbilityStatTotal);
        }

        /// <summary>
        /// Hides the ability panel again. Like the other handlers, it is ignored during animations.
        /// </summary>
        public void OnAbilityInfoCloseClicked()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }
            
            ImageAbilityInfoBg.gameObject.SetActive(false);
        }

        /// <summary>
        /// After the base handling, follows the same close path as the cross button, so it also
        /// does nothing while an animation plays.
        /// </summary>
        public override void Back()
        {
            base.Back();
            
            OnCrossButtonClicked();
        }
    }
}
