/*
 * A path point carrying an id, a position, a lane tag and its index in the path; MapPath assigns
 * each field.
 */
using SQLite4Unity3d;
using LORVAFEN.Models;
using UnityEngine;

namespace LORVAFEN.Service
{
    public class Waypoint : IPathTarget
    {
        public Waypoint() { }

        /// <summary>
        /// Starts at 1 and rises on each call. It is static and shared by all paths, so ids stay
        /// distinct across MapPath instances within one run.
        /// </summary>
        static int GlobalId = 1;

        public static int GenerateWaypointId()
        {
            return GlobalId++;
        }

        public int Id
        {
            get;
            set;
        }

        public Vector3 Position
        {
            get;
            set;
        }

        public WaypointTag Tag
        {
            get;
            set;
        }

        public int Sequence
        {
            get;
            set;
        }
    }
}
