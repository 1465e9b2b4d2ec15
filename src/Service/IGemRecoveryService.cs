/*
 * Observable contract converting seconds into a rush gem cost and an artifact count with a long
 * coin amount into a recover-coin gem cost.
 */
using System.ComponentModel;

namespace LORVAFEN.Service
{
    public interface IGemRecoveryService : INotifyPropertyChanged
    {
        int GetRushGemCost(float seconds);
        int GetRecoverCoinGemCost(int artifactCount, long recoverCoinAmount);
    }
}
