/*
 * Observable contract returning a payout multiplier for an int argument and an ArtifactLevel for a
 * level.
 */
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public interface IArtifactUpgradeService : INotifyPropertyChanged
    {
        ArtifactPayoutMultiplier GetPayoutMultiplier(int ar);
        ArtifactLevel GetArtifactLevel(int level);
    }
}
