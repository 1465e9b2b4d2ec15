/*
 * Declares a timed income buff observable through INotifyPropertyChanged: whether it is active,
 * its decimal multiplier, remaining and maximum time, the time a video adds, and extending it.
 */
using System.ComponentModel;

namespace LORVAFEN.Controllers
{
    public interface IIncomeBonusVideoController : INotifyPropertyChanged
    {
        bool TriggerIncomeBuffChanged { get; }
        bool HasIncomeBuff { get; }
        decimal BuffMultiplier { get; }
        float BuffRemainTime { get; }
        float BuffMaxTime { get; }
        float WatchVideoBuffGainTime { get; }

        void IncreaseBuffTime(float amount);
    }
}
