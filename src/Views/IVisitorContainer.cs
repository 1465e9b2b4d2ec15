/*
 * A visitor's observable animation, loop flag, state, path target, position and skin, with SetView
 * to attach a map visitor view.
 */
using System.ComponentModel;
using LORVAFEN.Service;
using LORVAFEN.Views;
using UnityEngine;

public interface IVisitorContainer : INotifyPropertyChanged
{
    string Animation { get; }
    bool IsLoop { get; }
    VisitorState State { get; }
    IPathTarget CurrentTarget { get; }
    Vector3 Position { get; }
    string SkinName { get; }

    void SetView(IMapVisitor mapVisitor);
}
