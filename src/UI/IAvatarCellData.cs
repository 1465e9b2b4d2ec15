/*
 * Read-only data an avatar cell needs: identity, icon, rarity, unlock state and cost, and new
 * flag.
 */
namespace LORVAFEN.UI
{
	public interface IAvatarCellData
	{
		int CaretakerId { get; }
		string Icon { get; }
		bool IsUnlocked { get; }
		int Rarity { get; }
		long UnlockCost { get; }
		int CharacterSlotId { get; }
		bool IsNew { get; }
		bool CanUnlock { get; }
	}
}
