/*
 * Holds the auctioneer's animation state names as string constants. They are nested under
 * Animations so callers share one spelling instead of repeating literals; each value equals its
 * constant name.
 */
using UnityEngine;

namespace LORVAFEN.Models
{
    public class Auctioneer
    {
        #region [ CLASS ]
        /// <summary>
        /// Nested static-style holder: it has only const members, so nothing here needs an
        /// Auctioneer instance or any setup before use.
        /// </summary>
        public class Animations
        {
            #region [ ACTION ]
            public const string AuctioneerIdle = "AuctioneerIdle";
            public const string AuctioneerIdleDesk = "AuctioneerIdleDesk";
            public const string AuctioneerEventAppears = "AuctioneerEventAppears";
            public const string AuctioneerRaiseHammer = "AuctioneerRaiseHammer";
            public const string AuctioneerSoldArtifact = "AuctioneerSoldArtifact";
            public const string AuctioneerSmileDesk = "AuctioneerSmileDesk";
            public const string AuctioneerInspect = "AuctioneerInspect";
            public const string AuctioneerHappy1 = "AuctioneerHappy1";
            public const string AuctioneerHappy2 = "AuctioneerHappy2";
            public const string AuctioneerAngry1 = "AuctioneerAngry1";
            public const string AuctioneerAngry2 = "AuctioneerAngry2";
            public const string AuctioneerSweat = "AuctioneerSweat";
            public const string AuctioneerSmile = "AuctioneerSmile";
            #endregion
        }
        #endregion
    }
}
