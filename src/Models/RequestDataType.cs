/*
 * String constants naming the kinds of data a request can target or reward, from coins, gems and
 * artifacts to taps, upgrades, auctions and artifact totals. Because they are const strings, they
 * are compared by value wherever request data is matched.
 */
using Melsatra.Utils;
using UnityEngine;
using LORVAFEN.Service;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
    public class RequestDataType
    {
        public const string Coin = "Coin";
        public const string Gem = "Gem";
        public const string Artifact = "Artifact";
        public const string Pool = "Pool";
        public const string Present = "Present";
        public const string Tap = "Tap";
        public const string TapProgress = "TapProgress";
        public const string Upgrade = "Upgrade";
        public const string UpgradeLevel = "UpgradeLevel";
        public const string Auction = "Auction";
        public const string TotalArtifact = "TotalArtifact";
    }
}
