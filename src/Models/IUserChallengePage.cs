/*
 * Challenge page progress: page, reward type and long value, finished flag, unlock artifact count,
 * and TargetCount targets read through GetTarget(index).
 */
namespace LORVAFEN.Models
{
    public interface IUserChallengePage
    {
        int Page { get; }
        string RewardType { get; }
        long RewardValue { get; }
        bool IsFinished { get; }
        int UnlockArtifactCount { get; }
        int TargetCount { get; }
        int ChallengePageId { get; }

        ChallengePageTarget GetTarget(int index);
    }
}
