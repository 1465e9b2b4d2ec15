/*
 * Observable museum block on the map: its exhibit index, slot list, Unity world Position, unlock,
 * artifact and construction flags, and trend and fire effect triggers that views can watch through
 * PropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;

namespace LORVAFEN.Models
{
    public interface IMuseumBlock : INotifyPropertyChanged
    {
        int ExhibitIndex { get; }
        List<UserMapSlot> SlotList { get; }
        Vector3 Position { get; }
        bool IsUnlocked { get; }
        string TriggerTrendEffect { get; }
        bool TriggerFireEffect { get; }
        bool HasArtifact { get; }
        bool IsConstruction { get; }
    }
}
