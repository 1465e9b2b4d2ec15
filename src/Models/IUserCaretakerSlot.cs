/*
 * Observable caretaker slot: the caretaker placed in it with type, icon, rarity and ability, plus
 * unlock state, a long unlock cost, the slot id and the required museum level.
 */
using System.ComponentModel;

namespace LORVAFEN.Models
{
    public interface IUserCaretakerSlot : INotifyPropertyChanged
    {
        int CaretakerId { get; }
        string Type { get; }
        string Icon { get; }
        bool IsUnlocked { get; }
        long UnlockCost { get; }
        int CaretakerSlotId { get; }
        int Rarity { get; }
        int AbilityStat { get; }
        int UnlockMuseumLevel { get; }
    }
}
