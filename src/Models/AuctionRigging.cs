/*
 * Maps one row of the auction_rigging table through SQLite4Unity3d attributes. The row places an
 * artifact at a rig order within an auction and carries a flag saying whether that entry is fake.
 */
using SQLite4Unity3d;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    [Table("auction_rigging")]
    public class AuctionRigging : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement]
        [Column("auction_rigging_id")]
        public int AuctionRiggingId { get; set; }

        [Column("auction_id")]
        public int AuctionId { get; set; }

        [Column("rig_order")]
        public int RigOrder { get; set; }

        [Column("artifact_id")]
        public int ArtifactId { get; set; }

        [Column("is_fake")]
        public bool IsFake { get; set; }

        [Column("sequence")]
        public int Sequence { get; set; }
    }
}
