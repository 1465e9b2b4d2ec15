/*
 * Weighted thief entry: character and target artifact ids, the defending guard, and flags for
 * defend success, animation played and request generated.
 */
using LORVAFEN.Controllers;

namespace LORVAFEN.Models
{
    public interface IUserThief : IWeightedItem
    {
        int CharacterId { get; }
        int ArtifactId { get; }
        int DefendGuardId { get; }
        bool IsDefendSuccess { get; }
        bool IsPlayedAnimation { get; }
        bool IsRequestGenerated { get; }
    }
}
