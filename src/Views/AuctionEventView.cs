/*
 * Presents an auction event choice with a character portrait and reports the player's accept or
 * decline to the auction controller. OnEnterView takes the UserAuctionEvent from the parameters
 * and fills the title, description, speech bubble and both choice labels from translation keys
 * built from the event id. OnLeaveView unloads the character that OnEnterView loaded.
 */
namespace LORVAFEN.Views
{
    using System.Collections.Generic;
    using LORVAFEN.Controllers;
    using LORVAFEN.Models;
    using LORVAFEN.UI;
    using UnityEngine;
    using UnityEngine.UI;

    public class AuctionEventView : DefaultView
    {
        public const string UserAuctionEventKey = "UserAuctionEvent";

        public Text TextTitle;
        public Text TextDescription;
        public Text TextChoice1;
        public Text TextChoice2;
        public CharacterContainer CharacterContainer;
        public UITextBubble TextBubble;

        /// <summary>
        /// Kept across entries. If the parameters lack the key, the previous event's texts and
        /// character are shown again.
        /// </summary>
        private UserAuctionEvent _userAuctionEvent;

        private IAuctionController AuctionController;

        public override void Init()
        {
            this.AuctionController = GameLogicController.Instance.AuctionController;
            // The character container must be initialized here, before OnEnterView loads a
            // character into it.
            this.CharacterContainer.Init(GameLogicController.Instance.CharacterController);
        }

        public override void OnEnterView(Dictionary<string, object> param = null)
        {
            base.OnEnterView(param);

            if (param != null && param.ContainsKey(UserAuctionEventKey)) {
                this._userAuctionEvent = param[UserAuctionEventKey] as UserAuctionEvent;
            }
            if (this._userAuctionEvent != null) {
                // Every text key ends with the event id, so event 3, for example, reads
                // AuctionEvent_Title_3.
                this.TextTitle.text = TranslationService.GetTranslatedText(string.Format("AuctionEvent_Title_{0}", this._userAuctionEvent.AuctionEvent.AuctionEventId));
                this.TextDescription.text = TranslationService.GetTranslatedText(string.Format("AuctionEvent_Description_{0}", this._userAuctionEvent.AuctionEvent.AuctionEventId));
                this.TextBubble.TextBidAmount.text = TranslationService.GetTranslatedText(string.Format("AuctionEvent_BubbleText_{0}", this._userAuctionEvent.AuctionEvent.AuctionEventId));
                this.TextChoice1.text = TranslationService.GetTranslatedText(string.Format("AuctionEvent_Choice1_{0}", this._userAuctionEvent.AuctionEvent.AuctionEventId));
                this.TextChoice2.text = TranslationService.GetTranslatedText(string.Format("AuctionEvent_Choice2_{0}", this._userAuctionEvent.AuctionEvent.AuctionEventId));
                this.CharacterContainer.LoadCharacter(Character.WilfredCharacterId);
            }
            this.UpdateTranslateText();
        }

        public override void OnLeaveView()
        {
            base.OnLeaveView();
            this.CharacterContainer.UnloadCharacter();
        }

        /// <summary>
        /// Accept and decline call the same controller method, distinguished only by the boolean
        /// flag.
        /// </summary>
        public void OnAcceptClicked()
        {
            this.AuctionController.OnEventChoiceClicked(true);
        }

        public void OnDeclineClicked()
        {
            this.AuctionController.OnEventChoiceClicked(false);
        }
    }
}
