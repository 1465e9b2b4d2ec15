/*
 * String constants naming a caretaker's state: none, idle or equipped, held and compared as plain
 * strings.
 */
using Melsatra.Utils;
using UnityEngine;
using LORVAFEN.Service;
using SQLite4Unity3d;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    public class CaretakerState
    {
        public const string None = "None";
        public const string Idle = "Idle";
        public const string Equipped = "Equipped";
    }
}
