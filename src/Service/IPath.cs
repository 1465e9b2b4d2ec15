/*
 * Waypoint path contract: the list of targets, building a path from museum blocks or adding one
 * block's waypoints, and walking it by getting the first target, then passing the current target
 * to HasNext and GetNextTarget.
 */
using System.Collections.Generic;

namespace LORVAFEN.Service
{
    public interface IPath
    {
        List<IPathTarget> Waypoints { get; }
        void AddNewMuseumBlockWaypoints(LORVAFEN.Models.UserMuseumBlock userMuseumBlock);
        void GeneratePath(List<LORVAFEN.Models.UserMuseumBlock> blockList);
        IPathTarget GetFirstTarget();
        IPathTarget GetNextTarget(IPathTarget currentTarget);
        bool HasNext(IPathTarget currentTarget);
    }
}
