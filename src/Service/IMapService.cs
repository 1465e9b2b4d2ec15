/*
 * Observable map service: current layout and museum level, decoration, slot, layout config and
 * artifact lookups, the settable user layout and path, the layout dictionary, change log, exhibit
 * unlocking and museum block lookups.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public interface IMapService : INotifyPropertyChanged
    {
        int CurrentLayoutId { get; }
        int CurrentMuseumLevel { get; }
        Decoration GetDecoration(int decorationId);
        MapDecoConfig GetMapLayoutConfig(int layoutId, string slotType);
        MapSlotConfig GetMapSlotConfig(string slotType);
        Artifact GetArtifact(int artifactId);

        /// <summary>
        /// UserMapLayout and MapPath are the only settable members, so callers can replace the
        /// whole layout or path.
        /// </summary>
        List<UserMuseumBlock> UserMapLayout { get; set; }
        MapPath MapPath { get; set; }

        Dictionary<int, List<int>> MapLayoutDict { get; }

        List<MapChangeLog> MapChangeLog { get; }

        void UnlockUserMapArtifact(int layoutId, int exhibitionIndex);
        MuseumBlock GetMuseumBlock(int museumBlockId);
        UserMapDecoConfig GetUserMapLayoutConfig(int layoutId, string decoType);
        /// <summary>
        /// The int and string keys match the layoutId and slotType parameters of
        /// GetMapLayoutConfig.
        /// </summary>
        Dictionary<int, Dictionary<string, MapDecoConfig>> MapLayoutConfigDict { get; }
    }
}
