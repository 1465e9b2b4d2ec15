/*
 * Wraps an AuctionEntryElementView with quest-style flags and forwards data, periodic updates and
 * translation refreshes to it. Init shows the quest flag background and hides the limited one.
 */
namespace LORVAFEN.Views
{
    using LORVAFEN.UI;
    using LORVAFEN.Models;
    using UnityEngine;
    using UnityEngine.UI;
    public class AuctionEntryQuestElementView : DefaultElementView
    {
        public Image ImaegLimitedFlagBg;
        public Image ImageQuestFlagBg;
        public AuctionEntryElementView AuctionEntryElementView;
        public Button BtnEnter;

        public void Init(SpriteAtlas spriteAtlas, AuctionEntryView auctionEntryView)
        {
            this.AuctionEntryElementView.Init(spriteAtlas, auctionEntryView);
            this.ImageQuestFlagBg.gameObject.SetActive(true);
            this.ImaegLimitedFlagBg.gameObject.SetActive(false);
        }

        public void UpdateElement()
        {
            this.AuctionEntryElementView.UpdateElement();
        }

        /// <summary>
        /// progress and total map to the inner view's collected and total artifact counts, which
        /// choose the starting state there.
        /// </summary>
        public void SetData(IUserAuction userAuction, bool isLocked, int progress, int total)
        {
            this.AuctionEntryElementView.SetAuction(userAuction, isLocked, progress, total);
        }

        /// <summary>
        /// Refreshes this view's own texts first, then the wrapped row's texts.
        /// </summary>
        public override void UpdateTranslateText()
        {
            base.UpdateTranslateText();
            this.AuctionEntryElementView.UpdateTranslateText();
        }
    }
}
