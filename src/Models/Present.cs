using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
    /// <summary>
    /// The table that holds all the necessary data for a Present.
    /// </summary>
    [Table("present")]
    public class Present : IDataAccessObject
    {
        [PrimaryKey]
        [Column("present_id")]
        public int PresentId { get; set; }

        /// <summary>
        /// Same rarity values as present_config, which holds the ability gain range for each
        /// rarity.
        /// </summary>
        [Column("rarity")]
        public int Rarity { get; set; }
        
        [Column("type")] 
        public string Type { get; set; }
          
        [Column("icon")]
        public string Icon { get; set; }
    }
}
