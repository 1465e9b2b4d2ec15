/*
 * Read-only caretaker data: an id, two type strings and an integer rarity.
 */
namespace LORVAFEN.Models
{
    public interface ICaretaker
    {
        int CaretakerId { get; }
        string Type1 { get; }
        string Type2 { get; }
        int Rarity { get; }
    }
}
