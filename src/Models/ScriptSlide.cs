/*
 * Maps one row of the table named "dialogue" to plain properties. The table name differs from the
 * class name, so queries must use "dialogue". It also holds three script id constants.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
    /// <summary>
    /// Holds the data for each individual slide in a Script
    /// </summary>
    [Table("dialogue")]
    public class ScriptSlide : IDataAccessObject
    {
        /// <summary>
        /// Constants 1, 2 and 3 that other code can match against ScriptId. As compile-time
        /// constants, their values are built into the assemblies that read them.
        /// </summary>
        public const int ThiefScriptId = 1;
        public const int TutorialThiefScriptId = 2;
        public const int TutorialThiefCardScriptId = 3;
        
        /// <summary>
        /// AutoIncrement means inserted rows get their key from the database.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        [Column("dialogue_id")]
        public int DialogueId { get; set; }

        [Column("script_id")]
        public int ScriptId { get; set; }
        
        /// <summary>
        /// Sequence is a plain int. This class does not order or group slides by it.
        /// </summary>
        [Column("sequence")]
        public int Sequence { get; set; }
        
        [Column("type")]
        public string Type { get; set; }

        [Column("cutscene")]
        public string Cutscene { get; set; }

        [Column("animation")]
        public string Animation { get; set; }
        
        [Column("translation_key")]
        public string TranslationKey { get; set; }
        
        [Column("character_id")]
        public int CharacterId { get; set; }

        [Column("speaker")]
        public string Speaker { get; set; }
        
        [Column("branch")] 
        public int Branch { get; set; }
        
        [Column("action")] 
        public string Action { get; set; }
        
        [Column("skip_target")] 
        public int SkipTarget { get; set; }
        
        [Column("can_skip")]
        public bool CanSkip { get; set; }
    }
}
