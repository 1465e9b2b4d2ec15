/*
 * Read-only gacha item data linking a caretaker and rarity to a duplicate flag, a skill id, a
 * level and a long cash amount.
 */
namespace LORVAFEN.Models
{
    public interface IGachaItem
    {
        int CaretakerId { get; }
        int Rarity { get; }
        bool IsDuplicateReward { get; }
        int CaretakerSkillId { get; }
        int Level { get; }
        long GainCashAmount { get; }
    }
}
