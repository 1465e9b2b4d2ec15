/*
 * Declares the visitor count limit and spawn timing, the map path, creation of a visitor, and
 * creation of an action list chosen by a chance set id, with change notifications for subscribers.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public enum MapChangeType
    {
        LoadMuseum,
        UpgradeMuseum,
        SetDecoration,
        SetArtifact,
    }

    public enum WaypointTag
    {
        None,
        TopLane,
        BottomLane,
    }

    public interface IVisitorService : INotifyPropertyChanged
    {
        int MaxCustomerCount { get; }
        float CustomerSpawnTime { get; }
        MapPath MapPath { get; }

        Visitor GenerateVisitor();
        List<MapActionContainer> CreateActionList(int visitorActionChanceSetId);
    }
}
