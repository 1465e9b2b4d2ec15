using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
    /// <summary>
    /// The table that holds the ability gain range for each Present rarity.
    /// </summary>
    [Table("present_config")]
    public class PresentConfig : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement]
        [Column("present_config_id")]
        public int PresentConfigId { get; set; }

        [Column("rarity")]
        public int Rarity { get; set; }
        
        [Column("ability_gain_min")] 
        public int AbilityGainMin { get; set; }
        
        /// <summary>
        /// The column name must stay abinity_gain_max, exactly as the table has it, or this value
        /// will not load.
        /// </summary>
        [Column("abinity_gain_max")] 
        public int AbilityGainMax { get; set; }
    }
}
