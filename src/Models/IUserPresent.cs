/*
 * Read-only present held by the player: id, quantity, type, icon and rarity.
 */
namespace LORVAFEN.Models
{
    public interface IUserPresent
    {
        int PresentId { get; }
        int Quantity { get; }
        string Type { get; }
        string Icon { get; }
        int Rarity { get; }
    }
}
