/*
 * Maps one row of the tutorial table to plain properties with no logic.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
    /// <summary>
    /// The table that holds all the tutorial data.
    /// </summary>
    [Table("tutorial")]
    public class Tutorial : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement]
        [Column("tutorial_id")]
        public int TutorialId { get; set; }

        [Column("tutorial_flag")]
        public string TutorialFlag { get; set; }
        
        [Column("dialogue_set_id")]
        public int DialogueSetId { get; set; }

        /// <summary>
        /// TooltipCount is a plain int. No check here ties it to the tooltip rows.
        /// </summary>
        [Column("tooltip_count")] 
        public int TooltipCount { get; set; }
    }
}
