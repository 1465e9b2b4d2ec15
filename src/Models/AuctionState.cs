/*
 * Stages of an auction, which the auction controller reports through its state trigger.
 */
namespace LORVAFEN.Models
{
    public enum AuctionState
    {
        Init,
        /// <summary>
        /// When this stage is reported, the tutorial controller shows the Auction step's tooltips,
        /// unless that step is already finished.
        /// </summary>
        Tutorial,
        Intro,
        CurtainOpen,
        PreviewArtifact,
        PreviewPrevCurtainClose,
        PreviewPrevCurtainOpen,
        PreviewNextCurtainClose,
        PreviewNextCurtainOpen,
        SwitchPreviousPreview,
        SwitchNextPreview,
        NpcQuip,
        Bidding,
        BidPlaced,
        CheckEvent,
        Skip,
        Sold,
        NotSold,
        ShowResult,
        CurtainClose,
        Leave
    }
}
