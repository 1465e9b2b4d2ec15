/*
 * Builds and runs the auction selection screen. On entry it creates one pooled
 * AuctionEntryElementView per auction with a positive id, with artifact progress and lock status
 * computed from the artifact controller. It then sets up the go-to-auction tutorial and optionally
 * plays show animations. While the view is open, Update refreshes every row about once a second.
 * Enter clicks start the tutorial auction, offer a gem rush for auctions still cooling down, or
 * start the auction. On leave, rows and their dividers go back to CacheManager under fixed keys,
 * and GetElementView pulls them out again on the next entry.
 */
namespace LORVAFEN.Views
{
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using LORVAFEN.Controllers;
    using LORVAFEN.Models;
    using LORVAFEN.Service;
    using LORVAFEN.UI;

    public class AuctionEntryView : DefaultView, IAuctionEntryView
    {
        public AuctionEntryElementView AuctionEntryElementViewPrefab;
        public AuctionEntryQuestElementView AuctionEntryQuestElementViewPrefab;
        public TitleContainer TitleContainer;
        public GameObject DividerPrefab;
        public Transform Content;
        public Transform SpecialContent;
        public TutorialTooltip TutorialTooltipGoToAuction;
        public UIAnimationClip UIAnimation;
        public LORVAFENScrollRect ScrollRect;

        /// <summary>
        /// Time.time of the last periodic refresh. Update advances it in one-second steps.
        /// </summary>
        private float _lastUpdateTime;

        #region AutoProperties
        private IAuctionController AuctionController { get; set; }
        private IAuctionHouseController AuctionHouseController { get; set; }
        private IUserDataService UserDataService { get; set; }
        private IAuctionHouseService AuctionHouseService { get; set; }
        private INotificationController NotificationController { get; set; }
        private ITutorialController TutorialController { get; set; }
        private IArtifactController ArtifactController { get; set; }
        private IMuseumUpgradeController MuseumUpgradeController { get; set; }
        private IIncomeService IncomeService { get; set; }
        private IGemRecoveryService GemRecoveryService { get; set; }
        private ISwipeController SwipeController { get; set; }
        private IAchievementController AchievementController { get; set; }
        public List<AuctionEntryQuestElementView> SpecialElementList { get; set; }
        public List<AuctionEntryElementView> ElementList { get; set; }
        /// <summary>
        /// Read-only pass-through to the auction house controller's ticket cost.
        /// </summary>
        public int TicketCost { get { return this.AuctionHouseController.TicketCost; } }
        #endregion

        /// <summary>
        /// Takes the controllers and services from the GameLogicController singleton. These must be
        /// set before OnEnterView or any click handler runs.
        /// </summary>
        public override void Init()
        {
            this.AuctionController = GameLogicController.Instance.AuctionController;
            this.AuctionHouseController = GameLogicController.Instance.AuctionHouseController;
            this.UserDataService = GameLogicController.Instance.UserDataService;
            this.AuctionHouseService = GameLogicController.Instance.AuctionHouseService;
            this.NotificationController = GameLogicController.Instance.NotificationController;
            this.TutorialController = GameLogicController.Instance.TutorialController;
            this.ArtifactController = GameLogicController.Instance.ArtifactController;
            this.MuseumUpgradeController = GameLogicController.Instance.MuseumUpgradeController;
            this.GemRecoveryService = GameLogicController.Instance.GemRecoveryService;
            this.SwipeController = GameLogicController.Instance.SwipeController;
            this.AchievementController = GameLogicController.Instance.AchievementController;
        }

        /// <summary>
        /// The lists are created lazily and emptied on leave, so each entry starts from an empty
        /// list and builds its rows afresh.
        /// </summary>
        public override void OnEnterView(Dictionary<string, object> param = null)
        {
            base.OnEnterView(param);

            if (this.ElementList == null) {
                this.ElementList = new List<AuctionEntryElementView>();
            }

            if (this.SpecialElementList == null) {
                this.SpecialElementList = new List<AuctionEntryQuestElementView>();
            }
            var userAuctionList = this.AuctionHouseController.GetUserAuctionList();
            bool showSpecialContent = false;
            // The loop index counts all auctions, including skipped ones, so divider mirroring
            // follows position in the source list.
            for (int i = 0; i < userAuctionList.Count; i++) {
                var userAuction = userAuctionList[i];

                if (userAuction.AuctionId > 0) {                   
                    this.CreateAuctionElement(userAuction, i);
                }
            }

            // Starting the clock here delays the first periodic refresh until one second after
            // entry.
            this._lastUpdateTime = Time.time;

            // showSpecialContent is never changed from false in this method, so SpecialContent is
            // hidden on entry.
            this.SpecialContent.gameObject.SetActive(showSpecialContent);
            this.NotificationController.OnView("Auction", 0);

            // Until the go-to-auction tutorial is done, the list must contain a row with AuctionId
            // 1, because First throws when no element matches. That row gets the tooltip, attached
            // 100 units below its enter button, and every other row and its divider is hidden.
            if (!this.TutorialController.IsTutorialFinished(TutorialFlag.GoToAuction)) {
                var auctionEntryElement = this.ElementList.Where(x => x.UserAuction.AuctionId == 1).First();
                this.TutorialTooltipGoToAuction.BtnTarget = auctionEntryElement.BtnEnter.Button;
                this.TutorialTooltipGoToAuction.transform.SetParent(auctionEntryElement.BtnEnter.transform);
                this.TutorialTooltipGoToAuction.transform.localPosition = new Vector3(0, -100, 0);
                foreach (var element in this.ElementList) {
                    if (element != auctionEntryElement) {
                        element.SetVisible(false);
                    }
                }
            }
            ScrollRect.SetScrollToTop();
            // Show animations play only when the parameter is present and true. Scrolling to top
            // again afterwards resets any offset the animations introduced.
            if (param != null && param.ContainsKey(IsPlayShowAnimationKey) && (bool)param[IsPlayShowAnimationKey]) {
                for (int i = 0; i < ElementList.Count; i++) {
                    ElementList[i].UIAnimation.PlayShowAnimation();
                }

                this.UIAnimation.PlayShowAnimation();
                ScrollRect.SetScrollToTop();
            }
            this.UpdateTranslateText();
        }

        /// <summary>
        /// Both element lists go back to the pool before being cleared, so the next entry can reuse
        /// the objects instead of instantiating new ones.
        /// </summary>
        public override void OnLeaveView()
        {
            base.OnLeaveView();
            foreach (var element in this.ElementList) {
                this.CacheElementView(element);
            }

            foreach (var element in this.SpecialElementList) {
                this.CacheElementView(element);
            }

            this.ElementList.Clear();
            this.SpecialElementList.Clear();
            this.ClearDisposables();
        }

        public override void Back()
        {
            base.Back();
            this.OnClose();
        }
        /// <summary>
        /// Adding exactly one second, instead of assigning Time.time, keeps a steady cadence. After
        /// a stall it catches up with one refresh per frame. For example, with a last time of 10
        /// and a current time of 13.5, refreshes run on three frames in a row, until the last time
        /// reaches 13.
        /// </summary>
        public void Update()
        {
            if (Time.time - _lastUpdateTime >= 1f) {
                this._lastUpdateTime += 1f;
                this.RefreshAuctionElements();
            }
        }

        private void RefreshAuctionElements()
        {
            foreach (var element in this.ElementList) {
                element.UpdateElement();
            }

            foreach (var element in this.SpecialElementList) {
                element.UpdateElement();
            }
        }

        /// <summary>
        /// Ignored while the view animation plays. The popup's selection callback does nothing.
        /// </summary>
        public void OnAuctionInfoClicked(int auctionId)
        {
            if (this.UIAnimation.IsPlaying)
                return;
            this.ViewManager.ShowAuctionPoolPopup(auctionId, index => {
            });
        }

        /// <summary>
        /// Ignored while an animation plays. Otherwise it chooses one of three paths: the tutorial
        /// auction while that tutorial is unfinished, a gem rush when the cooldown still has time
        /// left, or the real auction start.
        /// </summary>
        public void OnEnterAuctionClicked(IUserAuction userAuction)
        {
            if (this.UIAnimation.IsPlaying)
                return;
            
            if (!this.TutorialController.IsTutorialFinished(TutorialFlag.Auction)) {
                this.UIAnimation.PlayHideAnimation();
                this.ViewManager.ShowEnterAuctionAnimation(() => {
                    this.TutorialController.StartTutorialAuction();
                    this.SwipeController.SetBlock(0);
                });
            } else if (userAuction.RemainTime > 0) {
                string title = TranslationService.GetTranslatedText("UI_RushAuction_Title");
                string desc = TranslationService.GetTranslatedText("UI_RushAuction_Desc");
                // The gem cost is computed once, from the remaining time when the popup opens, and
                // that amount is what the Yes branch checks and spends.
                int gemCost = this.GemRecoveryService.GetRushGemCost(userAuction.RemainTime);
                this.ViewManager.ShowConfirmPopup(title, desc, Character.WilfredCharacterId, new List<Popup.CallBackIndex>() { Popup.CallBackIndex.No, Popup.CallBackIndex.Yes }, null, "Gem", gemCost, (index) => {
                    if (index == Popup.CallBackIndex.Yes) {
                        // Gems are spent before the cooldown is rushed. The refresh right after
                        // lets the row's UpdateElement see the new remaining time and switch it to
                        // Available.
                        if (this.UserDataService.CanSpend("Gem", gemCost)) {
                            this.UserDataService.Spend("Gem", gemCost);
                            this.AuctionHouseController.RushAuctionCooldown(userAuction.AuctionId, userAuction.RemainTime);
                            this.RefreshAuctionElements();
                        } else {
                            // When the player cannot afford the rush, the popup shows the amount
                            // still needed rather than the full cost.
                            this.ViewManager.ShowNotEnoughCurrencyPopup("Gem", this.UserDataService.GetNeededAmount("Gem", gemCost));
                        }
                    }
                }, "StandIdleFront");
            } else {
                this.UIAnimation.PlayHideAnimation();
                this.ViewManager.ShowEnterAuctionAnimation(() => {
                    this.AuctionController.StartAuction(userAuction.AuctionId);
                    this.SwipeController.SetBlock(0);
                    // The enter-auction achievement is increased by one only on this real auction
                    // path, not for the tutorial auction or a rush.
                    this.AchievementController.UpdateAchievementAmount(AchievementType.EnterAuctionId, 1);

                });
            }

        }

        /// <summary>
        /// Blocked while an animation plays. Otherwise the hide animation runs first and switches
        /// to the game view when it ends.
        /// </summary>
        public void OnClose()
        {
            if (this.UIAnimation.IsPlaying)
                return;
            this.UIAnimation.PlayHideAnimation(() => {
                this.ViewManager.GoToGameView();
            });
        }

        /// <summary>
        /// Places a pooled row and its divider under Content. The divider's x scale mirrors by
        /// index parity: index 0 gives -1 and index 1 gives 1, so dividers alternate direction.
        /// </summary>
        public void CreateAuctionElement(IUserAuction userAuction, int index)
        {
            var elementView = this.GetElementView();
            elementView.transform.SetParent(this.Content);
            elementView.Divider.transform.SetParent(this.Content);
            elementView.transform.localScale = Vector3.one;
            elementView.Divider.transform.localScale = new Vector3(index % 2 == 0 ? -1 : 1, 1, 1);

       
            var auctionPoolData = this.AuctionHouseController.GetUserAuctionPoolData(userAuction.AuctionId);
            var collectedArtifacts = 0;
            var totalArtifacts = 0;
            // Only artifacts that have a user artifact record are counted. For example, a pool of
            // 3 artifacts with 2 records, 1 of them owned, gives a progress of 1 of 2.
            foreach (var tierArtifactList in auctionPoolData.Values) {
                foreach (var artifact in tierArtifactList) {
                    var userArtifact = this.ArtifactController.GetUserArtifact(artifact.Id);
                    if (userArtifact != null) {
                        if (userArtifact.IsOwned)
                            collectedArtifacts++;
                        totalArtifacts++;
                    }
                }
            }
            // The row is locked when the auction needs more owned artifacts than the player has in
            // total. For example, needing 10 while owning 8 gives true.
            elementView.SetAuction(userAuction, userAuction.UnlockArtifactCount > this.ArtifactController.GetUserOwnedArtifactCount(),
                collectedArtifacts, totalArtifacts);
            this.ElementList.Add(elementView);
        }

        /// <summary>
        /// Pools the row and its divider separately, then clears the reference so that
        /// GetElementView can pair the row with any cached divider next time.
        /// </summary>
        private void CacheElementView(AuctionEntryElementView elementView)
        {
            elementView.ClearDisposables();
            this.CacheManager.CacheGameObject("auction_entry_element_view", elementView.gameObject);
            this.CacheManager.CacheGameObject("divider", elementView.Divider);
            elementView.Divider = null;
        }

        /// <summary>
        /// A cached row skips Init and keeps the parent and state from its earlier use. A new row
        /// gets a fresh divider, and Init is called with this view as the click target.
        /// </summary>
        public AuctionEntryElementView GetElementView()
        {
            var elementViewGameObject = this.CacheManager.GetGameObject("auction_entry_element_view");
            if (elementViewGameObject != null) {
                var elementView = elementViewGameObject.GetComponent<AuctionEntryElementView>();
                elementView.Divider = this.CacheManager.GetGameObject("divider");
                return elementView;
            }
            var newView = (Instantiate(AuctionEntryElementViewPrefab, this.Content).GetComponent<AuctionEntryElementView>());
            var newDivider = Instantiate(DividerPrefab, this.Content);
            newView.Divider = newDivider;
            newView.Init(this.ViewManager.GetIconAtlas(), this);
            return newView;
        }

        /// <summary>
        /// Quest rows are pooled under their own key and have no divider.
        /// </summary>
        public AuctionEntryQuestElementView GetQuestElementView()
        {
            var elementViewGameObject = this.CacheManager.GetGameObject("auction_quest_entry_element_view");
            if (elementViewGameObject != null) {
                return elementViewGameObject.GetComponent<AuctionEntryQuestElementView>();
            }
            var newView = (Instantiate(this.AuctionEntryQuestElementViewPrefab, this.Content).GetComponent<AuctionEntryQuestElementView>());
            newView.Init(this.ViewManager.GetIconAtlas(), this);
            return newView;
        }

        private void CacheElementView(AuctionEntryQuestElementView elementView)
        {
            elementView.ClearDisposables();
            this.CacheManager.CacheGameObject("auction_quest_entry_element_view", elementView.gameObject);
        }

        /// <summary>
        /// Only the regular rows are refreshed here. The quest rows in SpecialElementList are not.
        /// </summary>
        public override void UpdateTranslateText()
        {
            base.UpdateTranslateText();
            this.TitleContainer.SetText(TranslationService.GetTranslatedText("UI_AuctionEntry_Title"));
            foreach (var element in this.ElementList) {
                element.UpdateTranslateText();
            }
        }

        /// <summary>
        /// The view reports itself busy while its animation plays, the same condition that blocks
        /// its click handlers.
        /// </summary>
        public override bool IsBusy()
        {
            return this.UIAnimation.IsPlaying;
        }
    }
}
