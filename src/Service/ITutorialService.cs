/*
 * Declares tutorial settings as read-only ids, coin amounts and an artifact id list, plus per-flag
 * state that can be set, unset, tested or reset all at once. Tutorials and tooltip dialogue lists
 * are looked up by a flag given as a string, while the flag setters take a TutorialFlag value.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public interface ITutorialService : INotifyPropertyChanged
    {
        long TutorialGiveCoin { get; }
        int TutorialAuctionId { get; }
        int TutorialGainCaretakerId { get; }
        long TutorialLoanCoin { get; }
        int TutorialRequestId { get; }
        int TutorialArtifactId { get; }
        int TutorialThiefId { get; }
        int TutorialLayoutId { get; }
        List<int> TutorialArtifactList { get; }

        void SetTutorialFlag(TutorialFlag flag);
        void UnsetTutorialFlag(TutorialFlag flag);
        bool HasTutorialFlag(TutorialFlag flag);
        Tutorial GetTutorial(string tutorialFlag);
        void ResetAllTutorialFlags();
        List<TutorialTooltipDialogue> GetTutorialTooltipDialogueList(string tutorialFlag);
    }
}
