/*
 * Wraps a user request and exposes its fields read-only, while letting the caller override its
 * cost, time and success chance. Identity, reward, target and type values are read straight
 * through from the wrapped request on every access. Only CostValue and TimeValue come from the
 * locally set AdjustedCost and AdjustedTime. The indexed getters pass the index on unchanged, so
 * their valid range is whatever the wrapped request accepts.
 */
namespace LORVAFEN.Models
{
    public class RequestContainer
    {
        /// <summary>
        /// Takes the concrete UserRequest but stores it through the IUserRequest interface. A null
        /// argument is stored as is, and every forwarding member then throws when read.
        /// </summary>
        public RequestContainer(UserRequest userRequest)
        {
            this.UserRequest = userRequest;
        }

        protected IUserRequest UserRequest {
            get;
            set;
        }

        public float SuccessChance {
            get;
            set;
        }

        /// <summary>
        /// AdjustedCost, AdjustedTime and SuccessChance start at zero and are never derived from
        /// the wrapped request, so a caller must set them.
        /// </summary>
        public long AdjustedCost {
            get;
            set;
        }
        public float AdjustedTime {
            get;
            set;
        }

        public long RewardValue {
            get {
                return UserRequest.RewardValue;
            }
        }

        /// <summary>
        /// Returns the adjusted time rather than the request's own value, so it reads zero until
        /// AdjustedTime is set.
        /// </summary>
        public float TimeValue {
            get {
                return AdjustedTime;
            }
        }

        public string RequestType {
            get {
                return UserRequest.RequestType;
            }
        }

        public string CostType {
            get {
                return UserRequest.CostType;
            }
        }

        /// <summary>
        /// Returns the adjusted cost rather than the request's own value, so it reads zero until
        /// AdjustedCost is set.
        /// </summary>
        public long CostValue {
            get {
                return AdjustedCost;
            }
        }

        public int RequestId {
            get {
                return UserRequest.RequestId;
            }
        }

        public string RequestCharacterType {
            get {
                return UserRequest.RequestCharacterType;
            }
        }

        public int RequestCharacterId {
            get {
                return UserRequest.RequestCharacterId;
            }
        }

        public long TargetValue {
            get {
                return UserRequest.TargetValue;
            }
        }

        /// <summary>
        /// True only when the wrapped request's quest line id equals Request.MainQuestLineId.
        /// </summary>
        public bool IsMainQuestLine {
            get {
                return UserRequest.QuestLineId == Request.MainQuestLineId;
            }
        }

		public bool HasCustomDialogue {
			get {
				return this.UserRequest.HasCustomDialogue;
			}
		}

        public string GetTargetType(int index)
        {
            return this.UserRequest.GetTargetType(index);
        }

        public long GetTargetValue(int index)
        {
            return this.UserRequest.GetTargetValue(index);
        }

        public string GetRewardType(int index)
        {
            return this.UserRequest.GetRewardType(index);
        }

        public long GetRewardValue(int index)
        {
            return this.UserRequest.GetRewardValue(index);
        }
    }
}
