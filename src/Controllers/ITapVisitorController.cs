/*
 * Declares visitor tapping signals as Trigger properties: tap effect spawn and despawn containers
 * and the tapped map visitor.
 */
using System.ComponentModel;
using LORVAFEN.UI;
using LORVAFEN.Views;

namespace LORVAFEN.Controllers
{
    public interface ITapVisitorController : INotifyPropertyChanged
    {
        TapContainer TriggerSpawnTapEffect { get; }
        TapContainer TriggerDespawnTapEffect { get; }
        IMapVisitor TriggerVisitorTapped { get; }
    }
}
