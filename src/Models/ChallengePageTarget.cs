/*
 * Maps a challenge_page_target row: a target type string and a long target value, ordered by
 * sequence within the page named by ChallengePageId.
 */
using SQLite4Unity3d;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    [Table("challenge_page_target")]
    public class ChallengePageTarget : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement]
        [Column("challenge_page_target_id")]
        public int ChallengePageTargetId { get; set; }

        [Column("challenge_page_id")]
        public int ChallengePageId { get; set; }

        [Column("sequence")]
        public int Sequence { get; set; }

        [Column("target_type")]
        public string TargetType { get; set; }

        [Column("target_value")]
        public long TargetValue { get; set; }
    }
}
