/*
 * Read-only contract pairing an ArtifactId with the UnlockMuseumLevel it needs.
 */
namespace LORVAFEN.Models
{
    public interface IAuctionPoolItem
    {
        int ArtifactId { get; }
        int UnlockMuseumLevel { get; }
    }
}
