/*
 * Stores a delivery request in user_deliver_request with up to three reward type and value pairs.
 * It fills the IUserRequest shape: the row id serves as RequestId, and members with no column here
 * return fixed values, null, 0 or false, and 1 for Factor and CostModifier. The indexed reward
 * accessors map indices 0 to 2 onto the three column pairs.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
	[Table("user_deliver_request")]
	public class UserDeliverRequest : IDataAccessObject, IUserRequest
	{
		public UserDeliverRequest()
		{
		}

		[PrimaryKey]
		[AutoIncrement]
		[Column("user_deliver_request_id")]
		public int UserDeliverRequestId { get; set; }

		[Column("request_type")]
		public string RequestType { get; set; }

		[Column("state")]
		public string State { get; set; }

		[Column("reward_type")]
		public string RewardType { get; set; }

		[Column("reward_value")]
		public long RewardValue { get; set; }

		[Column("reward_type_2")]
		public string RewardType2 { get; set; }

		[Column("reward_value_2")]
		public long RewardValue2 { get; set; }

		[Column("reward_type_3")]
		public string RewardType3 { get; set; }

		[Column("reward_value_3")]
		public long RewardValue3 { get; set; }

		[Column("remain_time")]
		public float RemainTime { get; set; }

		[Column("is_success")]
		public bool IsSuccess { get; set; }

		[Column("is_new")]
		public bool IsNew { get; set; }

		/// <summary>
		/// Not stored, so it is false again after every load.
		/// </summary>
		[Ignore]
		public bool DidNotifyComplete { get; set; }

		public int RequestId
		{
			get
			{
				return this.UserDeliverRequestId;
			}
		}

		public string RequestCharacterType { get { return null; } }

		public int RequestCharacterId { get { return 0; } }

		public string TargetType { get { return null; } }

		public long TargetValue { get { return 0; } }

		public float Factor { get { return 1f; } }

		public string CostType { get { return null; } }

		public long CostValue { get { return 0; } }

		public int RewardPoolId { get { return 0; } }

		public int QuestLineId { get { return 0; } }

		public bool HasCustomDialogue { get { return false; } }

		public float RequestTime { get { return 0f; } }

		public int RequestOrder { get { return 0; } }

		public float SpawnTimeStamp { get { return 0f; } }

		public float CostModifier { get { return 1f; } }

		/// <summary>
		/// Targets have no columns here, so every index gives null.
		/// </summary>
		public string GetTargetType(int index)
		{
			return null;
		}

		public long GetTargetValue(int index)
		{
			return 0;
		}

		/// <summary>
		/// Index 0 reads RewardType, 1 RewardType2 and 2 RewardType3; any other index, negatives
		/// included, gives null.
		/// </summary>
		public string GetRewardType(int index)
		{
			switch (index)
			{
			case 0: return this.RewardType;
			case 1: return this.RewardType2;
			case 2: return this.RewardType3;
			}
			return null;
		}

		/// <summary>
		/// Same mapping as GetRewardType; other indices give 0, so 0 alone cannot tell an empty
		/// slot from an index past 2.
		/// </summary>
		public long GetRewardValue(int index)
		{
			switch (index)
			{
			case 0: return this.RewardValue;
			case 1: return this.RewardValue2;
			case 2: return this.RewardValue3;
			}
			return 0;
		}

		/// <summary>
		/// Indices outside 0 to 2 are ignored without error, so at most three rewards can be kept.
		/// </summary>
		public void SetRewardType(int index, string type)
		{
			switch (index)
			{
			case 0: this.RewardType = type; break;
			case 1: this.RewardType2 = type; break;
			case 2: this.RewardType3 = type; break;
			}
		}

		public void SetRewardValue(int index, long value)
		{
			switch (index)
			{
			case 0: this.RewardValue = value; break;
			case 1: this.RewardValue2 = value; break;
			case 2: this.RewardValue3 = value; break;
			}
		}
	}
}
