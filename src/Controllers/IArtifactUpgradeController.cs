/*
 * Contract for upgrading an exhibit by its id and reading payout multipliers, with change
 * notification.
 */
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Controllers
{
    public interface IArtifactUpgradeController : INotifyPropertyChanged
    {
        int TriggerMapArtifactUpgraded { get; }

        ArtifactPayoutMultiplier GetPayoutMultiplier(int ar);
        void Upgrade(int exhibitId);
    }
}
