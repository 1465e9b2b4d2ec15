/*
 * Observable map action service: the MapPath, waypoint-to-action dictionaries, user map actions by
 * id and a lookup dictionary, plus action lists per decoration type, chance tables per set, single
 * actions, generated action dictionaries and action containers, and character slots per type.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public interface IMapActionService : INotifyPropertyChanged
    {
        MapPath MapPath { get; }
        Dictionary<int, List<int>> WaypointActionIdsDict { get; } //<waypoint, actionIds>
        Dictionary<int, UserMapAction> UserMapActionDict { get; }
        Dictionary<int, List<int>> MapActionLookupDict { get; }

        List<int> GetMapActionList(string decoType);
        Dictionary<int, List<MapActionChance>> GetMapActionChanceDict(int setId);
        MapAction GetMapAction(int visitorActionId);
        /// <summary>
        /// Both this and CreateActionList take a visitor action chance set id; this one returns an
        /// int-to-int dictionary and the other a list of MapActionContainer.
        /// </summary>
        Dictionary<int, int> GenerateActionDict(int visitorActionChanceSetId);
        List<MapActionContainer> CreateActionList(int visitorActionChanceSetId);
        List<MapCharacterSlot> GetMapCharacterSlotList(string type);
    }
}
