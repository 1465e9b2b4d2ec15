/*
 * Maps an iap_coin_base row that pairs an income per second with a base in-app coin amount, both
 * held as longs.
 */
using SQLite4Unity3d;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    [Table("iap_coin_base")]
    public class IapCoinBase : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement]
        [Column("iap_coin_base_id")]
        public int IapCoinBaseId { get; set; }

        [Column("income_per_second")]
        public long IncomePerSecond { get; set; }

        [Column("base_iap_coin")]
        public long BaseIapCoin { get; set; }
    }
}
