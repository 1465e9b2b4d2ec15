/*
 * Defines the contracts the map layer works through. IMapView builds and tears down museum blocks,
 * places artifacts and decorations, keeps tap lookup tables and lends out reusable trend and fire
 * effects. IMapObject and IMapVisitor describe things drawn on the map that have a position, a
 * name and a tap-effect anchor.
 */
using System.Collections.Generic;
using DG.Tweening;
using Melsatra;
using UnityEngine;

namespace LORVAFEN.Views
{
  public interface IMapView
  {
    /// <summary>
    /// In MapView this is keyed by exhibit index, and removing an artifact stores null, so a
    /// present key may hold no object.
    /// </summary>
    Dictionary<int, MapDecoration> MapTapArtifactDict { get; }
    Dictionary<string, MapDecoration> MapTapDecorationDict { get; }

    void Init(LORVAFEN.Controllers.IMapController mapController, LORVAFEN.Controllers.IArtifactController artifactController);

    void LoadMuseum();
    void LoadMuseum(List<LORVAFEN.Models.IMuseumBlock> museumLayout);

    void UpdateMuseumLayout();

    void SetArtifact();
    void SetArtifact(int exhibitIndex, string prefabName, string type, List<string> showPartList = null);

    void SetDecoration();
    void SetDecoration(string decoType, string prefabName);
    void RemoveDecoration(string decoType);

    void OnGainArtifact();

    MapDecoration CreateArtifact(string prefab);
    MapDecoration CreateDecoration(string prefab);
    void Unload(GameObject obj);
    void UnloadMuseum();

    void Show();
    void Hide();

    MapDecoration GetEntranceBooth();

    MapTrendEffect LoadTrendEffect();
    /// <summary>
    /// Pairs with LoadTrendEffect: an effect handed back here is what a later load can return
    /// instead of a fresh instance.
    /// </summary>
    void CacheTrendEffect(MapTrendEffect trendEffect);

    MapFireEffect LoadFireEffect();
    void CacheFireEffect(MapFireEffect fireEffect);
  }

  public interface IMapObject
  {
    Vector3 Position { get; }
    string Name { get; }
    Vector3 TapEffectPosition { get; }
  }

  public interface IMapVisitor : IMapObject
  {
    LORVAFEN.Service.IPath Path { get; set; }
    bool IsVisible { get; set; }

    IVisitorContainer Visitor { get; }

    void SetVisitor(IVisitorContainer newVisitor);
    void SetFacingDirection();
    void SetVisible(bool isVisible, bool force = false);
    void UpdatePosition();
  }
}
