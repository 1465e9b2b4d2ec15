/*
 * Maps one row of the tutorial_tooltip_dialogue table to plain properties with no logic.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
    /// <summary>
    /// The table that holds all the tutorial tooltip dialogue data.
    /// </summary>
    [Table("tutorial_tooltip_dialogue")]
    public class TutorialTooltipDialogue : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement]
        [Column("tutorial_tooltip_dialogue_id")]
        public int TutorialTooltipDialogueId { get; set; }

        /// <summary>
        /// Uses the same column names as Tutorial's flag and dialogue set, but this class does not
        /// join the two.
        /// </summary>
        [Column("tutorial_flag")]
        public string TutorialFlag { get; set; }
        
        [Column("dialogue_set_id")]
        public int DialogueSetId { get; set; }

        [Column("tooltip_index")]
        public int TooltipIndex { get; set; }
    }
}
