/*
 * Contract for tutorial progress tracked with TutorialFlag values: start and finish checks,
 * tooltip registration and lookup per flag, and entry points for the tutorial museum, the tutorial
 * auction and skipping. The ids of the caretaker, request and artifact used by the tutorial are
 * exposed as read-only ints, and the change and tooltip triggers are announced through
 * PropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;
using LORVAFEN.UI;

namespace LORVAFEN.Controllers
{
    public interface ITutorialController : INotifyPropertyChanged
    {
        bool TriggerTutorialChanged { get; }
        TutorialTooltip TriggerTooltipRegistered { get; }
        int TutorialGainCaretakerId { get; }
        int TutorialRequestId { get; }
        int TutorialArtifactId { get; }

        bool CheckStartTutorial();
        /// <summary>
        /// Called with no argument, this asks about TutorialFlag.EndTutorial.
        /// </summary>
        bool IsTutorialFinished(TutorialFlag tutorialFlag = TutorialFlag.EndTutorial);
        void RegisterTutorialTooltip(TutorialTooltip tutorialTooltip);
        List<TutorialTooltip> GetTutorialTooltipList(TutorialFlag tutorialFlag);
        void FinishTutorial(TutorialFlag tutorialFlag);
        void LoadTutorialMuseum();
        void StartTutorialAuction();
        /// <summary>
        /// The flag is a string here, while the other members take TutorialFlag, so callers must
        /// pass text rather than the enum value.
        /// </summary>
        Dictionary<int, TutorialTooltipDialogue> GetTutorialTooltipDialogueDict(string tutorialFlag);
        void SkipTutorial();
    }
}
