/*
 * Runtime instance of a map action placed in a museum block. It gives each instance its own id and
 * derives world positions from its block. TargetPosition adds the block position, the object
 * position and the target spot, and SnapPosition adds the action's SnapDelta on top of that.
 * Visitor counts, entry and exit points and the exhibit id are set by callers.
 */
using System.Collections.Generic;
using LORVAFEN.Controllers;
using LORVAFEN.Service;
using UnityEngine;
using Melsatra.Utils;
using LORVAFEN.Models;

public class UserMapAction : IMapActionContainer
{
    public UserMapAction(MapAction mapAction)
    {
        // Ids come from a static counter that starts at 1 and rises on each construction, so the
        // third instance created gets 3.
        this.InstanceId = RuntimeGeneratedId++;
        this.MapAction = mapAction;
    }

    public int InstanceId
    {
        get; protected set;
    }

    private MapAction MapAction
    {
        get;
        set;
    }

    public UserMuseumBlock MuseumBlock
    {
        get;
        set;
    }

    public IPathTarget EntryPoint
    {
        get;
        set;
    }

    public IPathTarget ExitPoint
    {
        get;
        set;
    }

    public int MaxVisitors
    {
        get;
        set;
    }

    public Vector3 TargetPosition
    {
        get
        {
			// Reads MuseumBlock first, so this throws if the block has not been assigned.
			return this.MuseumBlock.Position + this.ObjectPosition + this.TargetSpot;
        }
    }

    public int CurrentVisitors
    {
        get;
        set;
    }

    public List<AnimationSequence> AnimationSequenceList
    {
        get
        {
            return this.MapAction.AnimationSequenceList;
        }
    }

    public Vector3 SnapPosition
    {
        get
        {
            return this.TargetPosition + this.MapAction.SnapDelta;
        }
    }

	public Vector3 ObjectPosition
	{
		get;
		set;
	}

	public Vector3 TargetSpot
	{
		get;
		set;
	}

    public int ExhibitId
    {
        get;
        set;
    }

    private static int RuntimeGeneratedId = 1;
}
