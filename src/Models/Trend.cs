/*
 * String constants naming trends: All, Historical, Science, Art and Fantasy, each a plain string
 * compared by value.
 */
using Melsatra.Utils;
using UnityEngine;
using LORVAFEN.Service;
using SQLite4Unity3d;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    public class Trend
    {
        public const string All = "All";
        public const string Historical = "Historical";
        public const string Science = "Science";
        public const string Art = "Art";
        public const string Fantasy = "Fantasy";
    }
}
