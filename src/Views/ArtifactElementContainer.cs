/*
 * Holds one user artifact reference, assigned after parameterless construction.
 */
using LORVAFEN.Models;

namespace LORVAFEN.Views
{
    public class ArtifactElementContainer
    {
        public IUserArtifact UserArtifact { get; set; }

        public ArtifactElementContainer()
        {
        }
    }
}
