/*
 * One challenge page keyed by ChallengeId and Page, whose targets are read by index through
 * GetTarget.
 */
namespace LORVAFEN.Models
{
    public interface IChallengePage
    {
        int ChallengeId { get; }
        int Page { get; }

        ChallengePageTarget GetTarget(int index);
    }
}
