/*
 * Observable artifact owned by the player, extending ICollectable with collection, state, type,
 * prefabs, tip, parent id, tap cooldown and level data. LevelData and NextLevelData expose two
 * ArtifactLevel records next to UserLevel.
 */
using System.ComponentModel;

namespace LORVAFEN.Models
{
    public interface IUserArtifact : ICollectable, INotifyPropertyChanged
    {
        int CollectionId { get; }
        string ObtainMethod { get; }
        string State { get; }
        long PurchasePrice { get; }
        string TrendState { get; }
        string Type { get; }
        string Prefab { get; }
        string AuctionPrefab { get; }
        /// <summary>
        /// ArtifactValue, ArtifactTapValue, PurchasePrice and IncomePerSecond are long, giving
        /// 64-bit range for large sums.
        /// </summary>
        long ArtifactValue { get; }
        long ArtifactTapValue { get; }
        float TapCooldownTime { get; }
        string Tip { get; }
        int ParentArtifactId { get; }
        int UserLevel { get; }
        ArtifactLevel LevelData { get; }
        ArtifactLevel NextLevelData { get; }
        long IncomePerSecond { get; }
    }
}
