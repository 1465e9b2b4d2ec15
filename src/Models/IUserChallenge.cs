/*
 * Read-only challenge progress: id, page count, final reward type and long value, and finished and
 * new flags.
 */
namespace LORVAFEN.Models
{
    public interface IUserChallenge
    {
        int ChallengeId { get; }
        int PageCount { get; }
        string FinalRewardType { get; }
        long FinalRewardValue { get; }
        bool IsFinished { get; }
        bool IsNew { get; }
    }
}
