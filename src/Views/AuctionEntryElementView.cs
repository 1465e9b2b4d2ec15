/*
 * Displays one auction row and keeps it in one of four visual states: Completed, Locked,
 * ComingSoon or Available. SetAuction fills the name, icon, title style and market value from an
 * IUserAuction, picks the starting state from the artifact counts and the lock flag, and applies
 * it through ChangeState, which toggles the row's containers and button. AuctionEntryView calls
 * UpdateElement about once a second to tick the countdown, and the countdown moves a ComingSoon
 * row to Available when its time runs out. Button clicks go to the IAuctionEntryView passed to
 * Init, so Init must run before any click is handled.
 */
namespace LORVAFEN.Views
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    using LORVAFEN.UI;
    using static LORVAFEN.UI.UIConfig;
    using LORVAFEN.Models;

    public class AuctionEntryElementView : DefaultElementView
    {
        public Text TextName;
        public Image ImageIcon;
        public Image ImageFlag;
        public Text TextFlagText;
        public Text TextTimer;
        public Text TextTimerComingSoon;
        public UIButton BtnEnter;
        public GameObject TitleContainer;
        public GameObject QuestTitleContainer;
        public GameObject TimerContainer;
        public GameObject ComingSoonContainer;
        public GameObject ReadyContainer;
        public GameObject MarketValueContainer;
        public Text TextMarketValue;
        public Text TextLockedDesc;
        public Text TextCompletedDesc;
        public CollectProgressContainer CollectProgressContainer;
        public UIAnimationClip UIAnimation;

        public GameObject Divider { get; set; }
        public IUserAuction UserAuction { get; protected set; }
        private IAuctionEntryView Parent { get; set; }
        /// <summary>
        /// True when the auction has a positive EventId or RequestId. It decides which of the two
        /// title containers is shown.
        /// </summary>
        private bool _isSpecialAuction;
        /// <summary>
        /// Current visual state. None means no layout has been applied yet, so the next ChangeState
        /// call always rebuilds the visuals.
        /// </summary>
        private StateEnum _state;

        /// <summary>
        /// Only stores the click target and clears the state. Sprites are fetched later from
        /// IconAtlas in SetAuction, not from the atlas argument.
        /// </summary>
        public void Init(SpriteAtlas iconAtlas, IAuctionEntryView parent)
        {
            this.Parent = parent;
            this._state = StateEnum.None;
        }

        /// <summary>
        /// Does nothing until SetAuction has supplied an auction. Only the ComingSoon state has
        /// per-tick work, so rows in the other states are left unchanged.
        /// </summary>
        public void UpdateElement()
        {
            if (this.UserAuction == null) {
                return;
            }

            switch (this._state) {
            case StateEnum.ComingSoon:
                // RemainTime is in seconds. For example, 3725 becomes a TimeSpan of 1 h 2 min 5 s
                // and is shown as 01:02:05.
                TimeSpan ts = TimeSpan.FromSeconds(this.UserAuction.RemainTime);
                this.TextTimerComingSoon.text = string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
                // The text is written before the check, so the last tick shows the final value
                // before the row switches to the Enter layout.
                if (this.UserAuction.RemainTime <= 0) {
                    this.ChangeState(StateEnum.Available);
                }
                break;
            }
        }

        /// <summary>
        /// Each case sets every container it handles explicitly rather than relying on the previous
        /// layout, so any state can follow any other. TimerContainer is hidden in all four handled
        /// cases.
        /// </summary>
        public void ChangeState(StateEnum newState)
        {
            // Repeating the current state is a no-op, which keeps the once-a-second UpdateElement
            // calls from resetting button text and visibility.
            if (newState != this._state) {
                switch (newState) {
                case StateEnum.ComingSoon:
                    this.TimerContainer.gameObject.SetActive(false);
                    this.ComingSoonContainer.gameObject.SetActive(true);
                    this.BtnEnter.gameObject.SetActive(true);
                    this.BtnEnter.SetButtonState(true, UIButtonColor.Purple);
                    this.BtnEnter.SetCost("Gem", 0, TranslationService.GetTranslatedText("UI_Rush"));
                    this.ReadyContainer.gameObject.SetActive(false);
                    this.TextLockedDesc.gameObject.SetActive(false);
                    this.MarketValueContainer.gameObject.SetActive(true);
                    this.TextCompletedDesc.gameObject.SetActive(false);
                    break;

                case StateEnum.Available:
                    this.TimerContainer.gameObject.SetActive(false);
                    this.ComingSoonContainer.gameObject.SetActive(false);
                    this.BtnEnter.gameObject.SetActive(true);
                    this.BtnEnter.SetButtonState(true, UIButtonColor.Green);
                    this.BtnEnter.SetText(TranslationService.GetTranslatedText("UI_Button_Enter"));
                    this.ReadyContainer.gameObject.SetActive(true);
                    this.TextLockedDesc.gameObject.SetActive(false);
                    this.MarketValueContainer.gameObject.SetActive(true);
                    this.TextCompletedDesc.gameObject.SetActive(false);
                    break;

                case StateEnum.Locked:
                    this.TimerContainer.gameObject.SetActive(false);
                    this.ComingSoonContainer.gameObject.SetActive(false);
                    this.BtnEnter.gameObject.SetActive(false);
                    this.ReadyContainer.gameObject.SetActive(false);
                    this.TextLockedDesc.gameObject.SetActive(true);
                    // The localized message contains an [Amount] placeholder, which is replaced
                    // with the number of artifacts needed to unlock the auction.
                    this.TextLockedDesc.text = TranslationService.GetTranslatedText("UI_ArtifactCountLockMessage").Replace("[Amount]", this.UserAuction.UnlockArtifactCount.ToString());
                    this.MarketValueContainer.gameObject.SetActive(false);
                    this.TextCompletedDesc.gameObject.SetActive(false);
                    break;

                case StateEnum.Completed:
                    this.TimerContainer.gameObject.SetActive(false);
                    this.ComingSoonContainer.gameObject.SetActive(false);
                    this.BtnEnter.gameObject.SetActive(false);
                    this.ReadyContainer.gameObject.SetActive(false);
                    this.TextLockedDesc.gameObject.SetActive(false);
                    this.TextCompletedDesc.gameObject.SetActive(true);
                    this.MarketValueContainer.gameObject.SetActive(false);
                    break;
                }

                // The state is recorded even for a value with no case, such as None, in which case
                // the visuals stay as they were.
                this._state = newState;
            }
        }

        /// <summary>
        /// Called both for fresh rows and for rows reused from the cache, so every visible field is
        /// rewritten here.
        /// </summary>
        public void SetAuction(IUserAuction userAuction, bool isLocked, int collectedArtifacts, int totalArtifacts)
        {
            this.UpdateTranslateText();
            // Resetting to None forces ChangeState to reapply the layout even when a reused row
            // had the same state for a different auction.
            this._state = StateEnum.None;
            this.UserAuction = userAuction;
            this.TextName.text = TranslationService.GetTranslatedText(string.Format("Auction_{0}", userAuction.AuctionId));
            if (userAuction.Icon != null) {
                this.ImageIcon.sprite = this.IconAtlas.GetSprite(userAuction.Icon);
                this.ImageIcon.SetNativeSize();
                this.ImageIcon.gameObject.SetActive(true);
            } else {
                this.ImageIcon.gameObject.SetActive(false);
            }
            // Special auctions show QuestTitleContainer instead of TitleContainer.
            this._isSpecialAuction = userAuction.EventId > 0 || userAuction.RequestId > 0;
            this.TitleContainer.gameObject.SetActive(!this._isSpecialAuction);
            this.QuestTitleContainer.gameObject.SetActive(this._isSpecialAuction);
            this.TextMarketValue.text = Converters.ShortenNumberText(userAuction.AuctionValue);

            // Checks run in priority order: full collection, then lock, then pending cooldown,
            // then available. An auction with 0 of 0 counted artifacts lands in Completed.
            if (collectedArtifacts == totalArtifacts) {
                this.ChangeState(StateEnum.Completed);
            } else if (isLocked) {
                this.ChangeState(StateEnum.Locked);
            } else if (this.UserAuction.RemainTime > 0f) {
                this.ChangeState(StateEnum.ComingSoon);
            } else {
                this.ChangeState(StateEnum.Available);
            }

            this.CollectProgressContainer.SetProgress(collectedArtifacts, totalArtifacts);
            // Fills the countdown text at once instead of waiting for the first periodic tick.
            this.UpdateElement();
        }

        /// <summary>
        /// The divider is toggled together with the row so that hidden rows leave no stray
        /// separators. Divider can be null after the row has been cached.
        /// </summary>
        public void SetVisible(bool isVisible)
        {
            gameObject.SetActive(isVisible);
            if (this.Divider != null) {
                this.Divider.gameObject.SetActive(isVisible);
            }
        }

        /// <summary>
        /// Both click handlers forward to the parent set in Init. OnEnterClicked passes the whole
        /// auction, and OnInfoClicked passes only its id.
        /// </summary>
        public void OnEnterClicked()
        {
            Parent.OnEnterAuctionClicked(this.UserAuction);
        }

        public void OnInfoClicked()
        {
            Parent.OnAuctionInfoClicked(this.UserAuction.AuctionId);
        }
    }
}
