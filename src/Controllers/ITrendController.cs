/*
 * Contract for the current trend: its name, remaining time and change trigger, a match test
 * against one IUserArtifact, and calls that load or stop trend effects.
 */
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Controllers
{
    public interface ITrendController : INotifyPropertyChanged
    {
        bool TriggerTrendChanged { get; }
        string CurrentTrend { get; }
        float TrendRemainTime { get; }
        bool IsTrendMatch(IUserArtifact userArtifact);
        void CheckLoadTrendEffects();
        void StopTrendEffects();
    }
}
