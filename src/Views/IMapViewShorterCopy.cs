/*
 * Declares the map view contract for loading a museum layout, placing artifacts and decorations,
 * and showing or hiding the view. It also loads or caches trend and fire effects. The two tap
 * dictionaries key artifacts by int and decorations by string.
 */
using System.Collections.Generic;
using LORVAFEN.Models;
using UnityEngine;

namespace LORVAFEN.Views
{
    /// <summary>
    /// Groups four Unity colors as a value type, so each assignment copies all four.
    /// </summary>
    public struct GachaButtonConfig
    {
        public Color FrameColor;
        public Color HighlightColor;
        public Color BaseColor;
        public Color BarColor;
    }


    public interface IMapView
    {
        Dictionary<int, MapDecoration> MapTapArtifactDict { get; }
        Dictionary<string, MapDecoration> MapTapDecorationDict { get; }

        void LoadMuseum(List<IMuseumBlock> layout);
        void SetArtifact(int block, string prefabName, string type, List<string> showPartList = null);
        void RemoveDecoration(string decoType);
        void Unload(GameObject obj);
        MapDecoration CreateDecoration(string prefabName);
        void Show();
        void Hide();
        MapDecoration GetEntranceBooth();

        MapTrendEffect LoadTrendEffect();
        void CacheTrendEffect(MapTrendEffect trendEffect);
        MapFireEffect LoadFireEffect();
        void CacheFireEffect(MapFireEffect fireEffect);
    }
}
