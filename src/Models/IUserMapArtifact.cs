/*
 * Observable artifact placed on an exhibit: ids, unlock state, exhibit index and tap cooldown with
 * its remaining time. Several fields repeat data from IUserArtifact (collection, trends, icon,
 * prefab, type, state), and the full IUserArtifact and IUserCaretaker objects are also exposed.
 */
using System.ComponentModel;

namespace LORVAFEN.Models
{
    public interface IUserMapArtifact : INotifyPropertyChanged
    {
        int ArtifactId { get; }
        int CaretakerId { get; }
        bool IsUnlocked { get; }
        string State { get; }
        int ExhibitIndex { get; }
        int CollectionId { get; }
        string Trend1 { get; }
        string Trend2 { get; }
        string Icon { get; }
        string Prefab { get; }
        string Type { get; }
        string TrendState { get; }
        float TapCooldownTime { get; }
        float TapCooldownRemainTime { get; }
        IUserArtifact UserArtifact { get; }
        IUserCaretaker UserCaretaker { get; }
    }
}
