/*
 * Maps one row of the thief table, keyed by character_id so there is at most one row per
 * character. Several property names differ from their columns: ThiefChance reads "success_chance"
 * and BreakInType reads "break_in_animation".
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
    /// <summary>
    /// The table that holds all the necessary data for an Thief.
    /// </summary>
    [Table("thief")]
    public class Thief : IDataAccessObject
    {
        [PrimaryKey]
        [Column("character_id")]
        public int CharacterId { get; set; }

        /// <summary>
        /// SQL queries must use the column name "success_chance", not the property name.
        /// </summary>
        [Column("success_chance")]
        public float ThiefChance { get; set; }
        
        [Column("break_in_animation")] 
        public int BreakInType { get; set; }

        [Column("attack_type")]
        public int AttackType { get; set; }

        [Column("steal_type")] 
        public int StealType { get; set; }
        
        [Column("weight")]
        public float Weight { get; set; }
        
        [Column("unlock_artifact_count")]
        public int UnlockArtifactCount { get; set; }
    }
}
