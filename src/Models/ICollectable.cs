/*
 * Shared read-only collectable state (id, owned, discovered and new flags, icon, two trends,
 * multiple-piece flag) inherited by user artifacts, decorations and auction pool items.
 */
namespace LORVAFEN.Models
{
    public interface ICollectable
    {
        int Id { get; }
        bool IsOwned { get; }
        bool IsDiscovered { get; }
        bool IsNew { get; }
        string Icon { get; }
        string Trend1 { get; }
        string Trend2 { get; }
        bool IsMultiplePiece { get; }
    }
}
