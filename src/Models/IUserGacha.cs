/*
 * Observable gacha entry: id, type, attempt count, a MinRarity to MaxRarity range, long cost and
 * currency, event id and the free-pull remaining time. GetRarityWeight returns a float weight for
 * a given rarity.
 */
using System.ComponentModel;

namespace LORVAFEN.Models
{
    public interface IUserGacha : INotifyPropertyChanged
    {
        int GachaId { get; }
        string GachaType { get; }
        int Attempts { get; }
        int MinRarity { get; }
        int MaxRarity { get; }
        long Cost { get; }
        string CurrencyType { get; }
        int EventId { get; }
        float FreeGachaRemainTime { get; }

        float GetRarityWeight(int rarity);
    }
}
