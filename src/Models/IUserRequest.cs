/*
 * Read-only request data: character, request and target types, target and reward values, cost type
 * and value with a cost modifier, timing fields (remaining, request and spawn times), state,
 * reward pool, quest line, order and status flags. Single-value properties such as TargetType sit
 * next to indexed getters.
 */
namespace LORVAFEN.Models
{
    public interface IUserRequest
    {
        int RequestId { get;  }
        string RequestCharacterType { get; }
        int RequestCharacterId { get; }
        string RequestType { get; }
        string TargetType { get; }
        long TargetValue { get; }
        string RewardType { get; }
        long RewardValue { get; }
        float Factor { get; }
        /// <summary>
        /// These index-based getters let callers read targets and rewards by position as well as
        /// through TargetType, RewardType, TargetValue and RewardValue.
        /// </summary>
        string GetTargetType(int index);
        string GetRewardType(int index);
        long GetTargetValue(int index);
        long GetRewardValue(int index);
        float RemainTime { get; }
        string CostType { get; }
        long CostValue { get; }
        string State { get; }
        int RewardPoolId { get; }
        int QuestLineId { get; }
        bool HasCustomDialogue { get; }
        bool IsNew { get; }
        bool DidNotifyComplete { get; }
        bool IsSuccess { get; }
        float RequestTime { get; }
        int RequestOrder { get; }
        float SpawnTimeStamp { get; }
        float CostModifier { get; }
    }
}
