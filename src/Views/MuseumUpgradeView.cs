/*
 * Lists museum upgrades in Sequence order and handles buying them. OnEnterView reuses pooled
 * element views, creates more only when the data list is longer, hides the surplus, then animates
 * the visible ones. Each element reports its clicks back to OnUpgradeButtonClicked. A purchase
 * spends the currency, upgrades through the controller, refreshes every element against the new
 * museum level, plays a sound and counts an achievement for the size upgrade; a shortfall opens
 * the not-enough-currency popup instead. Closing hides the elements and returns to the game view
 * once the hide animation ends.
 */
using System.Collections.Generic;
using System.Linq;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;
using LORVAFEN.UI.Service;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class MuseumUpgradeView : DefaultView
    {
        public UpgradeElementView UpgradeElementPrefab;
        public TitleContainer TitleContainer;
        public Transform Content;
        public UIAnimationClip UIAnimation;
        public LORVAFENScrollRect ScrollRect;

        /// <summary>
        /// A pool of element views kept across visits; it only grows, and surplus entries are
        /// hidden rather than destroyed.
        /// </summary>
        public List<UpgradeElementView> UpgradeList { get; protected set; }

        /// <summary>
        /// Taken again on each enter, sorted by Sequence; index i here matches UpgradeList[i].
        /// </summary>
        private List<IUserMuseumUpgrade> _data;

        private IMuseumUpgradeController MuseumUpgradeController { get; set; }
        private IUserDataService UserDataService { get; set; }

        private IAchievementController AchievementController { get; set; }


        public override void Init()
        {
            MuseumUpgradeController = GameLogicController.Instance.MuseumUpgradeController;
            UserDataService = GameLogicController.Instance.UserDataService;
            AchievementController = GameLogicController.Instance.AchievementController;
        }

        public override void OnEnterView(Dictionary<string, object> param = null)
        {
            base.OnEnterView(param);
            TitleContainer.SetText(TranslationService.GetTranslatedText("UI_Upgrade_Title"));

            if (UpgradeList == null)
            {
                UpgradeList = new List<UpgradeElementView>();
            }

            // Sorting by Sequence fixes the on-screen order, so sequences 3, 1, 2 display as 1, 2,
            // 3.
            _data = MuseumUpgradeController.UserMuseumUpgradeList.OrderBy(x => x.Sequence).ToList();

            for (int i = 0; i < _data.Count; i++)
            {
                if (i >= UpgradeList.Count)
                {
                    // The click callback and icon atlas are given once, at creation; reused
                    // elements keep the ones they already have.
                    UpgradeElementView instance = Instantiate(UpgradeElementPrefab, Content).GetComponent<UpgradeElementView>();
                    UpgradeList.Add(instance);
                    instance.Init(OnUpgradeButtonClicked, ViewManager.GetIconAtlas());
                    UpgradeList[i].SetData(_data[i], MuseumUpgradeController.MuseumLevel, i);
                }
                else
                {
                    UpgradeList[i].SetData(_data[i], MuseumUpgradeController.MuseumLevel, i);
                    UpgradeList[i].SetVisible(true);
                }
            }
            // For example, with 5 pooled views and 3 upgrades, views 3 and 4 are hidden.
            for (int i = _data.Count; i < UpgradeList.Count; i++)
            {
                UpgradeList[i].SetVisible(false);
            }

            UpdateTranslateText();

            UIAnimation.PlayShowAnimation();

            for (int i = 0; i < UpgradeList.Count; i++)
            {
                if (UpgradeList[i].IsVisible)
                {
                    UpgradeList[i].UIAnimation.PlayShowAnimation();
                }
            }

            ScrollRect.SetScrollToTop();
        }

        private void OnUpgradeButtonClicked(UpgradeElementView element)
        {
            // Clicks are ignored while the view's show or hide animation runs.
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            int muesumUpgradeId = element.UserMuseumUpgrade.MuseumUpgradeId;

            if (UserDataService.CanSpend(element.UserMuseumUpgrade.CostCurrency, element.UserMuseumUpgrade.Cost))
            {
                UserDataService.Spend(element.UserMuseumUpgrade.CostCurrency, element.UserMuseumUpgrade.Cost, true);
                MuseumUpgradeController.Upgrade(muesumUpgradeId);

                // Every element is refreshed with the current museum level and its index, because
                // all of them display data based on those values.
                for (int i = 0; i < UpgradeList.Count; i++)
                {
                    UpgradeList[i].UpgradElement(MuseumUpgradeController.MuseumLevel, i);
                }          
                
                switch (element.UserMuseumUpgrade.CostCurrency)
                {
                    case "Coin":
                        SoundManager.Play("LORVAFEN_SFX_GENERAL_OpenPanel", 0f);
                        break;

                    case "Gem":
                        SoundManager.Play("LORVAFEN_SFX_GENERAL_OpenPanel", 0f);
                        break;
                }
                // Only the museum size upgrade id counts toward its achievement, adding one per
                // purchase.
                switch (element.UserMuseumUpgrade.MuseumUpgradeId)
                {
                    case MuseumUpgradeType.MuseumUpgradeId:
                        AchievementController.UpdateAchievementAmount(AchievementType.UpgradeMuseumSizeId, 1);
                        break;
                }
            }
            else
            {
                // A coin shortfall passes a purchase id built from the upgrade id padded to three
                // digits, so id 7 gives "notenoughcoin_upgrade_007". Other currencies pass no id.
                if (element.UserMuseumUpgrade.CostCurrency == "Coin")
                {
                    string purchaseId = string.Format("notenoughcoin_upgrade_{0:000}", element.UserMuseumUpgrade.MuseumUpgradeId);

                    ViewManager.ShowNotEnoughCurrencyPopup(element.UserMuseumUpgrade.CostCurrency, UserDataService.GetNeededAmount(element.UserMuseumUpgrade.CostCurrency, element.UserMuseumUpgrade.Cost), purchaseId);
                }
                else
                {
                    ViewManager.ShowNotEnoughCurrencyPopup(element.UserMuseumUpgrade.CostCurrency, UserDataService.GetNeededAmount(element.UserMuseumUpgrade.CostCurrency, element.UserMuseumUpgrade.Cost));
                }
            }
        }

        public override void Back()
        {
            base.Back();
            OnClose();
        }

        public void OnClose()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            for (int i = 0; i < UpgradeList.Count; i++)
            {
                if (UpgradeList[i].IsVisible)
                {
                    UpgradeList[i].UIAnimation.PlayHideAnimation();
                }
            }
            // The game view opens only after the view's hide animation completes; the element hide
            // animations run alongside it.
            UIAnimation.PlayHideAnimation(() => { ViewManager.GoToGameView(); }, true);
        }

        public override bool IsBusy()
        {
            // Reports busy while the view animation plays, which matches the guards in the click
            // and close handlers.
            return UIAnimation.IsPlaying;
        }
    }
}
