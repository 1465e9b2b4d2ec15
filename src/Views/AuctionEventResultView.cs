/*
 * Shows the outcome of an auction event and hands the player's leave decision back to the auction
 * controller when it closes. OnEnterView reads a UserAuctionEvent from the parameters and picks
 * title and description translation keys from the outcome string and the event id. It then fills
 * the description's [Amount], [Name] and [Tip] placeholders from the event's currency and hint
 * fields. IsLeaveAuction is copied from the event so that OnClose can report it.
 */
namespace LORVAFEN.Views
{
    using System;
    using System.Collections.Generic;
    using LORVAFEN.Controllers;
    using LORVAFEN.Models;
    using LORVAFEN.UI;
    using UnityEngine;
    using UnityEngine.UI;

    public class AuctionEventResultView : DefaultView
    {
        public const string UserAuctionEventKey = "UserAuctionEvent";

        public Text TextTitle;
        public Text TextDescription;
        public Boolean IsLeaveAuction { get; protected set; }
        /// <summary>
        /// Kept across entries. When the parameters lack the key, the previous event is shown
        /// again.
        /// </summary>
        private UserAuctionEvent _userAuctionEvent;

        private IAuctionController AuctionController;

        public override void Init()
        {
            this.AuctionController = GameLogicController.Instance.AuctionController;
        }

        public override void OnEnterView(Dictionary<string, object> param = null)
        {
            base.OnEnterView(param);

            if (param != null && param.ContainsKey(UserAuctionEventKey)) {
                this._userAuctionEvent = param[UserAuctionEventKey] as UserAuctionEvent;
            }
            if (this._userAuctionEvent != null) {
                var playerOutcome = this._userAuctionEvent.PlayerOutcome;
                // Only the three outcome strings set the texts. Any other value leaves the texts
                // from the previous display.
                switch (playerOutcome) {
                    case "AcceptSuccess":
                        this.TextTitle.text = TranslationService.GetTranslatedText(string.Format("AuctionEvent_Success_Title_{0}", this._userAuctionEvent.AuctionEvent.AuctionEventId));
                        this.TextDescription.text = TranslationService.GetTranslatedText(string.Format("AuctionEvent_Success_Desc_{0}", this._userAuctionEvent.AuctionEvent.AuctionEventId));
                        break;
                    case "AcceptFail":
                        this.TextTitle.text = TranslationService.GetTranslatedText(string.Format("AuctionEvent_Fail_Title_{0}", this._userAuctionEvent.AuctionEvent.AuctionEventId));
                        this.TextDescription.text = TranslationService.GetTranslatedText(string.Format("AuctionEvent_Fail_Desc_{0}", this._userAuctionEvent.AuctionEvent.AuctionEventId));
                        break;
                    case "Decline":
                        this.TextTitle.text = TranslationService.GetTranslatedText(string.Format("AuctionEvent_Decline_Title_{0}", this._userAuctionEvent.AuctionEvent.AuctionEventId));
                        this.TextDescription.text = TranslationService.GetTranslatedText(string.Format("AuctionEvent_Decline_Desc_{0}", this._userAuctionEvent.AuctionEvent.AuctionEventId));
                        break;
                }

                // Placeholders are filled only when a currency is set. The translated currency
                // name is used if translation returns non-null; otherwise the raw key is inserted.
                if (this._userAuctionEvent.CurrencyType != null) {
                    string currencyMessage = this._userAuctionEvent.CurrencyType;
                    if (this._userAuctionEvent.Amount == 0 || this._userAuctionEvent.Amount == 1)
                        currencyMessage = string.Format("{0}s", currencyMessage);
                    var currencyText = TranslationService.GetTranslatedText(currencyMessage);
                    this.TextDescription.text = this.TextDescription.text.Replace("[Amount]", Converters.ShortenNumberText(this._userAuctionEvent.Amount)).Replace("[Name]", currencyText ?? currencyMessage);
                }

                // The tip is filled only when the nullable flag has a value: true gives the fake
                // hint and false gives the real one.
                if (this._userAuctionEvent.NextItemIsFake != null) {
                    var tip = this._userAuctionEvent.NextItemIsFake.Value ? "UI_Fake" : "UI_Real";
                    var tipText = TranslationService.GetTranslatedText(tip);
                    this.TextDescription.text = this.TextDescription.text.Replace("[Tip]", tipText ?? tip);
                }

                this.IsLeaveAuction = this._userAuctionEvent.IsLeaveAuction;
            }
            this.UpdateTranslateText();

        }

        /// <summary>
        /// Reports the stored leave flag to the controller. It stays false unless an event has set
        /// it.
        /// </summary>
        public void OnClose()
        {
            this.AuctionController.OnEventFinished(this.IsLeaveAuction);
        }

    }
}
