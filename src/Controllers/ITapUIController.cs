/*
 * Declares map tap UI signals through Trigger properties: visibility changes, the clicked exhibit
 * index, a clicked decoration string and construction clicks, plus visibility control and object
 * click handling.
 */
using System.ComponentModel;

namespace LORVAFEN.Controllers
{
    public interface ITapUIController : INotifyPropertyChanged
    {
        bool TriggerVisibilityChanged { get; }
        int TriggerExhibitIndexClicked { get; }
        string TriggerDecorationClicked { get; }
        bool TriggerConstructionClicked { get; }

        void SetVisibility(bool isVisible);
        void OnMapObjectClicked(string tapObjectType);
    }
}
