/*
 * Declares the surface MapActionController implements: Trigger properties for map slot loads and
 * unloads and for finished visitor actions, plus visitor action attempts, per-exhibit caretaker
 * loading and the tutorial flee animation.
 */
using System.ComponentModel;
using LORVAFEN.Views;

namespace LORVAFEN.Controllers
{
    public interface IMapActionController : INotifyPropertyChanged
    {
        MapSlotContainer TriggerLoadMapSlot { get; }
        MapSlotContainer TriggerUnloadMapSlot { get; }
        IMapVisitor TriggerVisitorActionFinished { get; }

        bool AttemptMapAction(VisitorContainer visitor);
        void LoadMapCaretaker(int exhibitIndex, int caretakerId);
        void UnloadMapCaretaker(int exhibitIndex);
        void PlayTutorialFleeAnimation();
    }
}
