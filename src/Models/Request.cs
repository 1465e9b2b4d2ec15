/*
 * Maps one row of the request table to plain properties and also implements IRequest. It holds no
 * logic beyond these fields and a quest-line constant.
 */
using Melsatra.Data;
using SQLite4Unity3d;
namespace LORVAFEN.Models
{
    /// <summary>
    /// The table that holds some static metadata for requests.
    /// </summary>
    [Table("request")]
    public class Request : IDataAccessObject, IRequest
    {
        /// <summary>
        /// A compile-time constant, so its value is built into any assembly that reads it.
        /// </summary>
        public const int MainQuestLineId = 1;
        
        /// <summary>
        /// No AutoIncrement, so ids come from the stored data.
        /// </summary>
        [PrimaryKey]
        [Column("request_id")]
        public int RequestId { get; set; }

        [Column("request_type")]
        public string RequestType { get; set; }
        
        [Column("is_repeating")]
        public bool IsRepeating { get; set; }

        [Column("prev_quest_id")]
        public int PrevQuestId { get; set; }
        
        /// <summary>
        /// This and MaxMuseumLevel are plain columns. No check here keeps the minimum at or below
        /// the maximum.
        /// </summary>
        [Column("min_museum_level")]
        public int MinMuseumLevel { get; set; }
        
        [Column("max_museum_level")]
        public int MaxMuseumLevel { get; set; }

        [Column("request_character_type")]
        public string RequestCharacterType { get; set; }
        
        [Column("request_character_id")]
        public int RequestCharacterId { get; set; }
        
        [Column("target_pool_id")]
        public int TargetPoolId { get; set; }

        [Column("reward_pool_id")]
        public int RewardPoolId { get; set; }
        
        [Column("request_time")]
        public int RequestTime { get; set; }
        
        [Column("request_order")]
        public int RequestOrder { get; set; }
        
        /// <summary>
        /// An int column that can be compared with MainQuestLineId.
        /// </summary>
        [Column("quest_line_id")]
        public int QuestLineId { get; set; }

        [Column("has_custom_dialogue")]
        public bool HasCustomDialogue { get; set; }
        
        /// <summary>
        /// Stored as a float with no range check here.
        /// </summary>
        [Column("cost_modifier")]
        public float CostModifier { get; set; }
    }
}
