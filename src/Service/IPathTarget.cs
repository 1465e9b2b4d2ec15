/*
 * Waypoint with id and Unity position, plus a settable sequence and WaypointTag.
 */
using UnityEngine;

namespace LORVAFEN.Service
{
    public interface IPathTarget
    {
        int Id { get; }

        Vector3 Position { get; }

        int Sequence { get; set; }

        WaypointTag Tag { get; set; }
    }
}
