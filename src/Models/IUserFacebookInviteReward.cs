/*
 * Read-only invite reward tier: its id, the invite amount needed, reward type and long value, and
 * whether it was claimed.
 */
namespace LORVAFEN.Models
{
    public interface IUserFacebookInviteReward
    {
        int FacebookInviteRewardId { get; }
        int InviteAmount { get; }
        string RewardType { get; }
        long RewardValue { get; }
        bool IsClaimed { get; }
    }
}
