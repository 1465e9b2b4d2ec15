/*
 * Shows one museum block: it follows its data container's position and effect triggers, and keeps
 * the objects in its slots in SlotDict, keyed by slot name, with the artifact under "artifact".
 * Every decoration or artifact load replaces what a slot held and then refreshes the Hollow and
 * Lights parts of the "interior" entry, so that entry must already be in SlotDict or the indexer
 * throws. Trend and fire effects are borrowed from the map view's cache and handed back to it.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Melsatra;
using LORVAFEN.Models;
using UnityEngine;

namespace LORVAFEN.Views
{
  public class MuseumBlockView : DisposableMono
  {
    private IMapView MapView { get; set; }

    public IMuseumBlock MuseumBlockContainer { get; protected set; }

    public Dictionary<string, MapDecoration> SlotDict
    {
      get
      {
        if (_slotDict == null)
        {
          _slotDict = new Dictionary<string, MapDecoration>();
        }
        return _slotDict;
      }
    }
    private Dictionary<string, MapDecoration> _slotDict;

    private Dictionary<string, Vector3> _slotCustomPositionDict;

    private MapTrendEffect _trendEffect;
    private MapFireEffect _fireEffect;

    private bool _hasArtifact;
    private bool _isWallArtifact;

    public void Init(IMapView mapView, IMuseumBlock container)
    {
      MapView = mapView;
      MuseumBlockContainer = container;
      // Clearing first lets a block be re-initialised without keeping subscriptions to the old
      // container; the position is then applied once directly.
      ClearDisposables();
      AddDisposable(MuseumBlockContainer.SubscribeWeakly(() => MuseumBlockContainer.Position, OnPositionChanged));
      AddDisposable(MuseumBlockContainer.SubscribeWeakly(() => MuseumBlockContainer.TriggerTrendEffect, OnTrendEffectChanged));
      AddDisposable(MuseumBlockContainer.SubscribeWeakly(() => MuseumBlockContainer.TriggerFireEffect, OnFireEffectChanged));
      OnPositionChanged();
    }

    private void OnPositionChanged()
    {
      transform.localPosition = MuseumBlockContainer.Position;
    }

    private void OnTrendEffectChanged()
    {
      LoadTrend(MuseumBlockContainer.TriggerTrendEffect);
    }

    private void OnFireEffectChanged()
    {
      if (MuseumBlockContainer.TriggerFireEffect)
      {
        LoadFireEffect(true);
      }
      else
      {
        CacheFireEffect();
      }
    }

    public void LoadTrend(string trend)
    {
      // Any current effect is told to play End and is forgotten before a new one is taken; a null
      // trend only ends the current one.
      if (_trendEffect != null)
      {
        _trendEffect.PlayAnimation(MapTrendEffect.TrendState.End);
        _trendEffect = null;
      }
      if (trend != null)
      {
        _trendEffect = MapView.LoadTrendEffect();
        // DespawnCB routes the effect back to the map view's cache through CacheTrend.
        _trendEffect.DespawnCB = CacheTrend;
        _trendEffect.transform.parent = transform;
        _trendEffect.transform.localPosition = new Vector3(0, 10);
        _trendEffect.SetTrend(trend);
      }
    }

    public void CacheTrend(MapTrendEffect mapTrendEffect)
    {
      MapView.CacheTrendEffect(mapTrendEffect);
    }

    public void LoadFireEffect(bool isBurning)
    {
      // An effect already held is reused and only repositioned; it plays only when isBurning is
      // true.
      if (_fireEffect == null)
      {
        _fireEffect = MapView.LoadFireEffect();
      }
      _fireEffect.transform.parent = transform;
      _fireEffect.transform.localPosition = Vector3.zero;
      if (isBurning)
      {
        _fireEffect.Play();
      }
    }

    public void CacheFireEffect()
    {
      if (_fireEffect != null)
      {
        // The effect is stopped and handed to the cache, then forgotten, so the next load fetches
        // from the cache again.
        _fireEffect.Stop();
        MapView.CacheFireEffect(_fireEffect);
        _fireEffect = null;
      }
    }

    public List<MapDecoration> LoadDecoration(string decoType, string prefabName)
    {
      var result = new List<MapDecoration>();
      var slots = MuseumBlockContainer.SlotList.Where(x => x.MapSlot.DecoType == decoType).ToList();
      foreach (var slot in slots)
      {
        // A slot that already holds an object is emptied first, so reloading a type replaces
        // rather than duplicates, and SlotDict.Add does not meet an existing key.
        if (SlotDict.ContainsKey(slot.MapSlot.Name))
        {
          UnloadSlot(slot.MapSlot.Name);
        }
        var mapDecoration = MapView.CreateDecoration(prefabName);
        mapDecoration.transform.parent = transform;
        // A slot's custom position overrides the prefab's own DisplayPosition.
        if (slot.MapSlot.CustomPosition != null)
        {
          mapDecoration.transform.localPosition = slot.MapSlot.CustomPosition.Value;
        }
        else
        {
          mapDecoration.transform.localPosition = mapDecoration.DisplayPosition;
        }
        mapDecoration.SetZPosition();
        SlotDict.Add(slot.MapSlot.Name, mapDecoration);
        result.Add(mapDecoration);
      }

      // Blocks with ExhibitIndex 0 or below always refresh as empty; others keep their recorded
      // artifact state.
      if (MuseumBlockContainer.ExhibitIndex > 0)
      {
        UpdateInterior(_hasArtifact, _isWallArtifact);
      }
      else
      {
        UpdateInterior(false, false);
      }

      return result;
    }

    public void LoadArtifact(MapDecoration artifact, string type)
    {
      if (SlotDict.ContainsKey("artifact"))
      {
        UnloadSlot("artifact");
      }

      artifact.transform.parent = transform;
      artifact.transform.localPosition = artifact.DisplayPosition;
      artifact.SetDisplayInMap();
      artifact.SetZPosition();
      SlotDict.Add("artifact", artifact);

      _hasArtifact = true;
      _isWallArtifact = artifact.IsWallArtifact;
      UpdateInterior(_hasArtifact, _isWallArtifact);
    }

    public void UpdateInterior(bool hasArtifact, bool isWallArtifact)
    {
      // Hollow is on only for a non-wall artifact. Lights are on when the block is not under
      // construction and it either holds an artifact or has no lights slot; for example, no
      // artifact plus a lights slot gives Lights off.
      SlotDict["interior"].SetPart("Hollow", hasArtifact && !isWallArtifact);
      SlotDict["interior"].SetPart("Lights", !MuseumBlockContainer.IsConstruction && (hasArtifact || !SlotDict.ContainsKey("lights")));
    }

    public void UnloadAllSlots()
    {
      // Objects are destroyed directly, the artifact included, and the artifact flag is reset
      // afterwards.
      foreach (var slot in SlotDict.Values)
      {
        if (slot != null)
        {
          Destroy(slot.gameObject);
        }
      }
      SlotDict.Clear();

      _hasArtifact = false;
    }

    public void UnloadDecoType(string decoType)
    {
      var slots = MuseumBlockContainer.SlotList.Where(x => x.MapSlot.DecoType == decoType).ToList();
      foreach (var slot in slots)
      {
        UnloadSlot(slot.MapSlot.Name);
      }
    }

    /// <summary>
    /// Slot names that are missing are ignored; otherwise the map view destroys the object before
    /// its key is removed.
    /// </summary>
    public void UnloadSlot(string slot)
    {
      if (SlotDict.ContainsKey(slot))
      {
        MapView.Unload(SlotDict[slot].gameObject);
        SlotDict.Remove(slot);
      }
    }

    public void UnloadArtifact()
    {
      UnloadSlot("artifact");

      _hasArtifact = false;
      _isWallArtifact = false;
      UpdateInterior(_hasArtifact, _isWallArtifact);
    }
	}
}
