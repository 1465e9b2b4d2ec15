/*
 * Contract for the player's artifacts: lookup by id, ownership, placing artifacts on exhibits and
 * putting caretakers in exhibit slots. It pairs INotifyPropertyChanged with read-only Trigger
 * properties typed to the user artifact or map artifact.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Controllers
{
    public interface IArtifactController : INotifyPropertyChanged
    {
        IUserArtifact TriggerGainArtifact { get; }
        IUserMapArtifact TriggerMapArtifactChanged { get; }
        IUserMapArtifact TriggerMapArtifactCaretakerChanged { get; }

        Artifact GetArtifact(int artifactId);
        ArtifactPricing GetArtifactPricing(int artifactPricingId);
        ArtifactPricing GetDynamicArtifactPricing(int artifactCount);
        IUserArtifact GetUserArtifact(int artifactId);
        List<IUserArtifact> GetUserArtifactList();
        int GetUserOwnedArtifactCount();
        IUserMapArtifact GetUserMapArtifact(int exhibitId);
        List<IUserMapArtifact> GetUserMapArtifactList();
        bool IsArtifactDisplayed(int artifactId);
        bool IsCaretakerEquipped(int caretakerId);
        int GetEquippedCaretaker(int artifactId);
        /// <summary>
        /// obtainMethod defaults to the string "None" and purchasePrice to 0 when a caller gives
        /// neither.
        /// </summary>
        void GainArtifact(int artifactId, string obtainMethod = "None", long purchasePrice = 0);
        void LoseArtifact(int artifactId);
        void SetArtifact(int exhibitId, int artifactId);
        void UnsetArtifact(int artifactId);
        void SetArtifactSeen(int artifactId);
        void SetCaretakerSlot(int exhibitId, int caretakerId);
        /// <summary>
        /// triggerChange defaults to true, so a caller that wants to skip the change trigger must
        /// pass false explicitly.
        /// </summary>
        void UnsetCaretakerSlot(int exhibitId, bool triggerChange = true);
    }
}
