/*
 * Observable artifact service: trend-match and pricing factors, refresh time, lookups of base,
 * user and map artifacts, an unlock check, creation of map artifacts by layout, unlock order and
 * exhibit, tips, cost factors and pricing records.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public interface IArtifactService : INotifyPropertyChanged
    {
        float TrendMatchYes { get; }
        float TrendMatchNo { get; }
        float ArtifactRefreshTime { get; }
        float ArtifactPricingMin { get; }
        float ArtifactPricingMax { get; }
        Artifact GetArtifact(int artifactId);
        UserArtifact GetUserArtifact(int artifactId);
        /// <summary>
        /// This overload and the two-int one below are chosen by argument count: an exhibit id
        /// alone, or a layout id with an exhibit id.
        /// </summary>
        UserMapArtifact GetUserMapArtifact(int exhibitId);
        List<UserArtifact> GetUserArtifactList();
        List<UserMapArtifact> GetUserMapArtifactList();
        bool IsUnlockedArtifact(int artifactId);
        UserMapArtifact GetUserMapArtifact(int layoutId, int exhibitId);
        UserMapArtifact CreateUserMapArtifact(int layoutId, int unlockOrder, int exhibitId, bool isUnlocked);
        string GetArtifactTip(int artifactId);
        long GetArtifactCostFactor(int artifactCount);
        ArtifactPricing GetArtifactPricing(int artifactPricingId);
        /// <summary>
        /// Unlike GetArtifactPricing, which takes a pricing id, this one takes an artifact count.
        /// </summary>
        ArtifactPricing GetDynamicArtifactPricing(int artifactCount);
    }
}
