/*
 * Declares income notifications as Trigger properties on INotifyPropertyChanged: income updates,
 * tap income time refreshes, and tap effect spawn and despawn.
 */
using System.ComponentModel;
using LORVAFEN.UI;

namespace LORVAFEN.Controllers
{
    public interface IIncomeController : INotifyPropertyChanged
    {
        bool TriggerIncomeUpdated { get; }
        bool TriggerRefreshTapIncomeTime { get; }
        TapContainer TriggerSpawnTapEffect { get; }
        TapContainer TriggerDespawnTapEffect { get; }
    }
}
