/*
 * Read-only challenge header holding its id and page count; IChallengePage carries the same
 * ChallengeId with a Page number.
 */
namespace LORVAFEN.Models
{
    public interface IChallenge
    {
        int ChallengeId { get; }
        int PageCount { get; }
    }
}
