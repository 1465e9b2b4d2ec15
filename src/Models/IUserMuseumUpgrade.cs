/*
 * Museum upgrade state: id, current level, an amount as both long and float, cost and its
 * currency, unlock level, sequence and the NextLevel record.
 */
namespace LORVAFEN.Models
{
    public interface IUserMuseumUpgrade
    {
        int MuseumUpgradeId { get; }
        int UserLevel { get; }
        long Amount { get; }
        float FloatAmount { get; }
        string CostCurrency { get; }
        long Cost { get; }
        int UnlockMuseumLevel { get; }
        int Sequence { get; }
        MuseumUpgradeLevel NextLevel { get; }
    }
}
