/*
 * Maps the user_request table to one request instance: who issued it, its cost, up to three target
 * and three reward type-value pairs, timers, outcome flags and a spawn timestamp. Definition data
 * such as request type, order, time and cost modifier comes from an attached Request that is not
 * stored, with defaults when it is absent. The indexed getters and setters let callers loop over
 * the three target and reward slots instead of naming each column.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
	[Table("user_request")]
	public class UserRequest : IDataAccessObject, IUserRequest
	{
		public UserRequest()
		{
		}
		
		[PrimaryKey]
		[Column("request_id")]
		public int RequestId { get; set; }
		
		[Column("state")]
		public string State { get; set; }

		[Column("finish_count")]
		public int FinishCount { get; set; }
		
		[Column("request_character_type")]
		public string RequestCharacterType { get; set; }
		
		[Column("request_character_id")]
		public int RequestCharacterId { get; set; }

		[Column("cost_type")]
		public string CostType { get; set; }

		[Column("cost_value")]
		public long CostValue { get; set; }

		[Column("target_type")]
		public string TargetType { get; set; }
		
		[Column("target_value")]
		public long TargetValue { get; set; }

		[Column("target_type_2")]
		public string TargetType2 { get; set; }
		
		[Column("target_value_2")]
		public long TargetValue2 { get; set; }

		[Column("target_type_3")]
		public string TargetType3 { get; set; }
		
		[Column("target_value_3")]
		public long TargetValue3 { get; set; }
		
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

		[Column("factor")]
		public float Factor { get; set; }

		[Column("is_success")]
		public bool IsSuccess { get; set; }

		[Column("is_new")]
		public bool IsNew { get; set; }

		[Column("spawn_time_stamp")]
		public float SpawnTimeStamp { get; set; }

		/// <summary>
		/// Left empty by a load; until code attaches it, the derived getters below return null, 0
		/// or false, or 1 for CostModifier.
		/// </summary>
		[Ignore]
		public Request Request { get; set; }

		public string RequestType
		{
			get
			{ 
				return this.Request == null ? null : this.Request.RequestType; 
			}
		}

		public int RewardPoolId
		{
			get
			{ 
				return this.Request == null ? 0 : this.Request.RewardPoolId; 
			}
		}

		public int QuestLineId
		{
			get
			{ 
				return this.Request == null ? 0 : this.Request.QuestLineId; 
			}
		}

		public bool HasCustomDialogue
		{
			get
			{ 
				return this.Request == null ? false : this.Request.HasCustomDialogue; 
			}
		}

		public float RequestTime
		{
			get
			{
				return this.Request == null ? 0f : this.Request.RequestTime; 
			}
		}

		public int RequestOrder
		{
			get
			{ 
				return this.Request == null ? 0 : this.Request.RequestOrder; 
			}
		}

		public float CostModifier
		{
			get
			{
				// Defaults to 1, unlike the other getters here, which default to 0, null or false.
				return this.Request == null ? 1f : this.Request.CostModifier; 
			}
		}

		/// <summary>
		/// Ignore keeps this flag out of the table, so a freshly loaded row starts with it false.
		/// </summary>
		[Ignore]
		public bool DidNotifyComplete
		{
			get;set;
		}

		/// <summary>
		/// Slots are zero-based: index 0 reads TargetType, 1 reads TargetType2 and 2 reads
		/// TargetType3. Any other index returns null, and GetTargetValue returns 0 for it.
		/// </summary>
		public string GetTargetType(int index)
		{
			switch (index)
			{
			case 0: return this.TargetType;
			case 1: return this.TargetType2;
			case 2: return this.TargetType3;
			}
			return null;
		}

		public long GetTargetValue(int index)
		{
			switch (index)
			{
			case 0: return this.TargetValue;
			case 1: return this.TargetValue2;
			case 2: return this.TargetValue3;
			}
			return 0;
		}

		/// <summary>
		/// An index outside 0 to 2 changes nothing, so SetTargetType(3, x) is silently ignored,
		/// while SetTargetValue(1, 40) writes TargetValue2.
		/// </summary>
		public void SetTargetType(int index, string type)
		{
			switch (index)
			{
			case 0: this.TargetType = type; break;
			case 1: this.TargetType2 = type; break;
			case 2: this.TargetType3 = type; break;
			}
		}

		public void SetTargetValue(int index, long value)
		{
			switch (index)
			{
			case 0: this.TargetValue = value; break;
			case 1: this.TargetValue2 = value; break;
			case 2: this.TargetValue3 = value; break;
			}
		}

		/// <summary>
		/// Reward slots follow the same 0 to 2 mapping as targets: other indexes give null or 0,
		/// and the setters write nothing for them.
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

		public bool IsMeetRequirement { get; set; }

		public bool IsNotified { get; set; }
	}
}
