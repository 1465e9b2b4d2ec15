/*
 * String constants naming how an artifact was obtained: none, by auction or by exploration.
 */
namespace LORVAFEN.Models
{
    public class ArtifactObtainMethod
    {
        public const string None = "None";
        public const string Auction = "Auction";
        public const string Exploration = "Exploration";
    }
}
