/*
 * Maps one row of the translation_text table: a Key plus its text in seven languages. Each short
 * column code is mapped to a property named after the language.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
    /// <summary>
    /// The table that holds all the translations in the game
    /// </summary>
    [Table("translation_text")]
    public class TranslationText : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement]
        [Column("translation_text_id")]
        public int TranslationTextId { get; set; }

        /// <summary>
        /// No Unique attribute, so nothing here stops two rows from sharing a key.
        /// </summary>
        [Column("key")]
        public string Key { get; set; }

        [Column("eng")]
        public string EnglishText { get; set; }
        
        [Column("s_chi")]
        public string SimplifiedChineseText { get; set; }
        
        [Column("t_chi")]
        public string TraditionalChineseText { get; set; }
        
        [Column("ko")]
        public string KoreanText { get; set; }
        
        [Column("jp")]
        public string JapaneseText { get; set; }

        [Column("fr")]
        public string FrenchText { get; set; }

        [Column("de")]
        public string GermanText { get; set; }
    }
}
