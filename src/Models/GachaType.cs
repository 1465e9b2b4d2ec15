/*
 * String constants naming a gacha's kind: free, or paid for with currency.
 */
using Melsatra.Utils;
using UnityEngine;
using LORVAFEN.Service;
using SQLite4Unity3d;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    public class GachaType
    {
        public const string Free = "Free";
        public const string Currency = "Currency";
    }
}
