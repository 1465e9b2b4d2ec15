/*
 * Holds the state of one visitor walking the map: its current path target, action list, position
 * and the animation its view should play. Animation changes are announced through PropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Enums;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.Views;
using UnityEngine;

public class VisitorContainer : IVisitorContainer
{
    public VisitorContainer(IPathTarget currentTarget)
    {
        CurrentTarget = currentTarget;
    }

    public string Animation
    {
        get { return _animation; }
        set
        {
            // Only a new name raises PropertyChanged; replaying the same name with a different
            // loop flag updates IsLoop silently.
            if (_animation != value)
            {
                _animation = value;
                this.RaisePropertyChanged("Animation", PropertyChanged);
            }
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public bool IsLoop { get; protected set; }
    public float AnimationRemainTime { get; set; }

    public Visitor Visitor { get; set; }
    public VisitorState State { get; set; }
    public IPathTarget CurrentTarget { get; set; }
    public IPath PathManager { get; set; }
    public Vector3 Position { get; set; }
    public Vector3 Offset { get; set; }
    public float WalkSpeed { get; set; }
    public List<MapActionContainer> ActionList { get; set; }
    public MapActionContainer CurrentAction { get; set; }
    public IMapVisitor View { get; protected set; }
    private string _animation;

    public string SkinName
    {
        // Reads from Visitor, so Visitor must be set first.
        get { return Visitor.SkinName; }
    }

    public void PlayAnimation(string animationName, bool isLoop)
    {
        // IsLoop is set before Animation so a listener reacting to the change reads the new flag.
        IsLoop = isLoop;
        Animation = animationName;
    }

    public void PlayWalkAnimation()
    {
        // No animation changes without a target; a TopLane target shows the back walk, any other
        // the front walk.
        if (this.CurrentTarget != null)
        {
            if (this.CurrentTarget.Tag == WaypointTag.TopLane)
            {
                PlayAnimation("GuestWalkBack", true);
            }
            else
            {
                PlayAnimation("GuestWalkFront", true);
            }
        }
    }

    public void SetView(IMapVisitor mapVisitor)
    {
        this.View = mapVisitor;
    }
}
