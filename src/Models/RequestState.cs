/*
 * String constants naming a request's states: none, available, accepted, success, fail and
 * finished, all held and compared as plain strings.
 */
using Melsatra.Utils;
using UnityEngine;
using LORVAFEN.Service;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
    public class RequestState
    {
        public const string None = "None";
        public const string Available = "Available";
        public const string Accepted = "Accepted";
        public const string Success = "Success";
        public const string Fail = "Fail";
        public const string Finished = "Finished";
    }
}
