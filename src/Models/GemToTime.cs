/*
 * Maps a gem_to_time row that pairs a duration in seconds, held as a long, with a gem count.
 */
using SQLite4Unity3d;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    [Table("gem_to_time")]
    public class GemToTime : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement]
        [Column("gem_to_time_id")]
        public int GemToTimeId { get; set; }

        [Column("seconds")]
        public long Seconds { get; set; }

        [Column("gems")]
        public int Gems { get; set; }
    }
}
