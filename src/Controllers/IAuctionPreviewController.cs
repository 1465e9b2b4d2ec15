/*
 * Contract for stepping through artifact previews before an auction, with a timer and a tutorial
 * mode.
 */
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Controllers
{
    public interface IAuctionPreviewController : INotifyPropertyChanged
    {
        bool IsTutorial { get; }
        bool CanPreviewPrevious { get; }
        int CurrentPreviewIndex { get; }
        int TotalPreviewCount { get; }
        bool IsTimerEnabled { get; }
        float PreviewRemainTime { get; }
        float PreviewAnimationHalfLength { get; }
        PreviewArtifact TriggerUpdatePreview { get; }

        /// <summary>
        /// Both step methods return a bool, so the caller gets a result for each click.
        /// </summary>
        bool OnNextPreviewClicked();
        bool OnPreviousPreviewClicked();
        void OnTutorialDialogueFinished();
        void BeginPreviewTimer();
    }
}
