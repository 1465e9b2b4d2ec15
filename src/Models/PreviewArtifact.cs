/*
 * Flags whether a previewed artifact is fake and, if so, which numbered fake pattern applies.
 */
namespace LORVAFEN.Models
{
    public class PreviewArtifact
    {
        public bool IsFake
        {
            get;
            set;
        }

        public int FakePattern
        {
            get;
            set;
        }
    }
}
