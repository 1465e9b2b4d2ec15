/*
 * Turns the map controller's data into scene objects. Museum blocks are instantiated under MapArea
 * from layout data, filled with decorations and artifacts loaded from Resources, and registered so
 * tapped objects can be found by exhibit index or decoration type. Init must run first: it stores
 * the controllers and subscribes each trigger to a parameterless method, which reads the trigger's
 * current value and forwards it to the overload doing the work. MuseumBlockList is the state all
 * later calls walk, and trend and fire effects are lent to blocks through the view manager's cache
 * under fixed keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Melsatra;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using UnityEngine;

namespace LORVAFEN.Views
{
  public class MapView : DisposableMono, IMapView
  {
    /// <summary>
    /// The load and cache methods share each key, so a cached effect is what a later load finds.
    /// </summary>
    private const string MapTrendEffectCacheKey = "map_trend_effect";
    private const string MapFireEffectCacheKey = "map_fire_effect";

    public IMapController MapController { get; protected set; }
    public IArtifactController ArtifactController { get; protected set; }

    public MuseumBlockView MuseumBlockPrefab;
    public MapTrendEffect MapTrendEffectPrefab;
    public MapFireEffect MapFireEffectPrefab;
    public Transform MapArea;
    public Camera Camera;
    public UIScalerMap UIScalerMap;

    protected ICacheManager CacheManager
    {
      get
      {
        if (_cacheManager == null)
        {
          _cacheManager = GameLogicController.Instance.ViewManager.CacheManager;
        }
        return _cacheManager;
      }
    }
    private ICacheManager _cacheManager;

    protected List<MuseumBlockView> MuseumBlockList
    {
      get
      {
        if (_museumBlockList == null)
        {
          _museumBlockList = new List<MuseumBlockView>();
        }
        return _museumBlockList;
      }
    }
    private List<MuseumBlockView> _museumBlockList;

    /// <summary>
    /// Maps an exhibit index to the artifact placed there; removing an artifact stores null, so a
    /// present key does not guarantee a live object.
    /// </summary>
    public Dictionary<int, MapDecoration> MapTapArtifactDict
    {
      get
      {
        if (_mapArtifactDict == null)
        {
          _mapArtifactDict = new Dictionary<int, MapDecoration>();
        }
        return _mapArtifactDict;
      }
    }
    private Dictionary<int, MapDecoration> _mapArtifactDict;

    /// <summary>
    /// Only entrance_booth, fountain and gift_shop are registered here; other decoration types are
    /// not.
    /// </summary>
    public Dictionary<string, MapDecoration> MapTapDecorationDict
    {
      get
      {
        if (_mapTapDecorationDict == null)
        {
          _mapTapDecorationDict = new Dictionary<string, MapDecoration>();
        }
        return _mapTapDecorationDict;
      }
    }
    private Dictionary<string, MapDecoration> _mapTapDecorationDict;

    public void Init(IMapController mapController, IArtifactController artifactController)
    {
      MapController = mapController;
      ArtifactController = artifactController;

      AddDisposable(MapController.SubscribeWeakly(() => MapController.TriggerUpdateMuseumLayout, UpdateMuseumLayout));
      AddDisposable(MapController.SubscribeWeakly(() => MapController.TriggerLoadMapDecoration, SetDecoration));
      AddDisposable(MapController.SubscribeWeakly(() => MapController.TriggerLoadMapArtifact, SetArtifact));
      AddDisposable(MapController.SubscribeWeakly(() => MapController.TriggerLoadMuseum, LoadMuseum));
      // One subscription covers both directions: the handler reads IsShowMap and shows or hides
      // MapArea.
      AddDisposable(MapController.SubscribeWeakly(() => MapController.IsShowMap, () => { if (MapController.IsShowMap) { Show(); } else { Hide(); } }));
      AddDisposable(ArtifactController.SubscribeWeakly(() => ArtifactController.TriggerGainArtifact, OnGainArtifact));
      AddDisposable(GameLogicController.Instance.SwipeController.SubscribeWeakly(() => GameLogicController.Instance.SwipeController.TriggerPanAnimation, OnPanAnimation));

      if (UIScalerMap != null && UIScalerMap.isActiveAndEnabled)
      {
        UIScalerMap.Init();
      }
    }

    /// <summary>
    /// Only delays the pan request's callback by its Duration, using an otherwise empty DOTween
    /// sequence. Nothing is moved here, and a null Callback just waits out the interval.
    /// </summary>
    private void OnPanAnimation()
    {
      var pan = GameLogicController.Instance.SwipeController.TriggerPanAnimation;
      var seq = DOTween.Sequence();
      seq.AppendInterval(pan.Duration);
      seq.AppendCallback(() => { if (pan.Callback != null) pan.Callback(); });
    }

    public void LoadMuseum()
    {
      LoadMuseum(MapController.TriggerLoadMuseum);
    }

		public void LoadMuseum(List<IMuseumBlock> museumLayout)
		{
      if (MuseumBlockList != null && MuseumBlockList.Count > 0)
      {
        UnloadMuseum();
      }

			// Locked entries are skipped but still advance i, so names follow layout positions:
			// with entry 1 locked, entries 0 and 2 become Block1 and Block3.
			for (var i = 0; i < museumLayout.Count; i++)
			{
        if (museumLayout[i].IsUnlocked)
        {
          var prefab = Instantiate(MuseumBlockPrefab, MapArea);
				  var museumBlock = prefab.GetComponent<MuseumBlockView>();
          museumBlock.Init(this, museumLayout[i]);
          museumBlock.gameObject.name = string.Format("Block{0}", i+1);

          foreach (var slot in museumLayout[i].SlotList)
          {
            var decoType = slot.MapSlot.DecoType;
            // One decoration comes back per slot of this type. A tap type is registered only when
            // exactly one loaded; otherwise the count, or -1 for a null list, is logged.
            var loadedDecorationList = museumBlock.LoadDecoration(decoType, slot.Decoration.Prefab);
            switch (decoType)
            {
              case "entrance_booth":
              case "fountain":
              case "gift_shop":
                if (loadedDecorationList != null && loadedDecorationList.Count == 1)
                {
                  MapTapDecorationDict[decoType] = loadedDecorationList[0];
                }
                else
                {
                  Debug.LogError(string.Format("there was error for {0}, list count was {1}", decoType, loadedDecorationList != null ? loadedDecorationList.Count : -1));
                }
                break;
            }
          }

          museumBlock.UpdateInterior(false, false);

				  MuseumBlockList.Add(museumBlock);
        }
			}
		}   

    /// <summary>
    /// Adds only blocks whose ExhibitIndex exceeds the highest one already shown: with blocks 1 to
    /// 3 shown and 4 and 5 newly unlocked, exactly 4 and 5 are instantiated. Max throws on an empty
    /// list, so at least one block must already be loaded.
    /// </summary>
    public void UpdateMuseumLayout()
    {
      var allMuseumBlocks = MapController.TriggerUpdateMuseumLayout;
      var maxIndex = MuseumBlockList.Max(x => x.MuseumBlockContainer.ExhibitIndex);
      for (var i = 0; i < allMuseumBlocks.Count; i++)
      {
        var museumBlockData = allMuseumBlocks[i];
        if (museumBlockData.ExhibitIndex > maxIndex && museumBlockData.IsUnlocked)
        {
          var prefab = Instantiate(MuseumBlockPrefab, MapArea);
				  var museumBlock = prefab.GetComponent<MuseumBlockView>();
          museumBlock.Init(this, museumBlockData);
          museumBlock.gameObject.name = string.Format("Block{0}", i+1);

          MuseumBlockList.Add(museumBlock);
          foreach (var slot in museumBlockData.SlotList)
          {
            museumBlock.LoadDecoration(slot.MapSlot.DecoType, slot.Decoration.Prefab);
          }
        }
      }
    }

    public void SetArtifact()
    {
      var userMapArtifact = MapController.TriggerLoadMapArtifact;

      // Find owned artifacts
      var showPartList = ArtifactController.GetUserArtifactList().Where(x => x.ParentArtifactId == userMapArtifact.ArtifactId && x.IsOwned).Select(x => x.Id.ToString()).ToList();

      // Child artifacts are matched by ParentArtifactId and passed as Id strings, the same names
      // SetPart uses to reveal parts on the model.
      SetArtifact(userMapArtifact.ExhibitIndex, userMapArtifact.Prefab, userMapArtifact.Type, showPartList);
    }

    public void SetArtifact(int exhibitIndex, string prefabName, string type, List<string> showPartList = null)
    {
      // Blocks are matched by ExhibitIndex, not by list position; with no match only an error is
      // logged.
      var museumBlock = MuseumBlockList.Where(x => x.MuseumBlockContainer.ExhibitIndex == exhibitIndex).FirstOrDefault();
      if (museumBlock != null)
      {
        // A null prefab empties the exhibit: the block drops its artifact, and the tap entry
        // becomes null rather than being removed.
        if (prefabName == null)
        {
          museumBlock.UnloadArtifact();
          MapTapArtifactDict[exhibitIndex] = null;
        }
        else
        {
          // Fake pattern parts are hidden first, then the Real part and each owned part are
          // switched on, so the shown model reflects ownership.
          var currentArtifact = CreateArtifact(prefabName);
          currentArtifact.HideFakePatternParts();
          currentArtifact.SetPart("Real", true);
          if (showPartList != null)
          {
            foreach (var part in showPartList)
            {
              currentArtifact.SetPart(part, true);
            }
          }
          museumBlock.LoadArtifact(currentArtifact, type);
          MapTapArtifactDict[exhibitIndex] = currentArtifact;
        }
      }
      else
      {
        Debug.LogError(string.Format("Museum block not found, ExhibitId: {0}, prefab: {1}, type: {2}", exhibitIndex, prefabName, type));
      }
    }

    public void SetDecoration()
    {
      var mapDecoration = MapController.TriggerLoadMapDecoration;
      SetDecoration(mapDecoration.Type, mapDecoration.Prefab);
    }

    /// <summary>
    /// Applies to every block at once, with each block replacing the decorations in its slots of
    /// this type. A null prefab removes them instead and nulls the tap entry for the three tappable
    /// types.
    /// </summary>
    public void SetDecoration(string decoType, string prefabName)
    {
      if (prefabName == null)
      {
        RemoveDecoration(decoType);

        switch (decoType)
        {
          case "entrance_booth":
          case "fountain":
          case "gift_shop":
            MapTapDecorationDict[decoType] = null;
            break;
        }

        return;
      }

      var mapDecorations = new List<MapDecoration>();
      foreach (var museumBlock in MuseumBlockList)
      {
        mapDecorations.AddRange(museumBlock.LoadDecoration(decoType, prefabName));
      }

      // For tap types only the first decoration across all blocks is kept. At least one block must
      // have a slot of that type, because indexing an empty list throws.
      switch (decoType)
      {
        case "entrance_booth":
        case "fountain":
        case "gift_shop":
          MapTapDecorationDict[decoType] = mapDecorations[0];
          break;
      }
    }

    public void RemoveDecoration(string decoType)
    {
      foreach (var museumBlock in MuseumBlockList)
      {
        museumBlock.UnloadDecoType(decoType);
      }
    }

    public void OnGainArtifact()
    {
      var artifact = ArtifactController.TriggerGainArtifact;
      // Only child artifacts, with ParentArtifactId above 0, matter here. Each placed model whose
      // map artifact is that parent gets the matching part switched on without being reloaded.
      if (artifact != null && artifact.ParentArtifactId > 0)
      {
        var userMapArtifactList = ArtifactController.GetUserMapArtifactList();
        foreach (var userMapArtifact in userMapArtifactList)
        {
          if (userMapArtifact.ArtifactId == artifact.ParentArtifactId)
          {
            var exhibitIndex = userMapArtifact.ExhibitIndex;
            if (MapTapArtifactDict.ContainsKey(exhibitIndex))
            {
              MapTapArtifactDict[exhibitIndex].SetPart(artifact.Id.ToString(), true);
            }
          }
        }
      }
    }

    public MapDecoration CreateArtifact(string prefab)
    {
      // Loads the prefab by name from the Artifacts folder under Resources and clones it under
      // MapArea; LoadArtifact later reparents it to its block. A missing prefab makes
      // Resources.Load return null, so GetComponent throws.
      var artifact = Resources.Load<GameObject>(string.Format("Prefabs/Artifacts/{0}", prefab)).GetComponent<MapDecoration>();
      return Instantiate<MapDecoration>(artifact, MapArea);
    }

    public MapDecoration CreateDecoration(string prefab)
    {
      var decoration = Resources.Load<GameObject>(string.Format("Prefabs/Decorations/{0}", prefab)).GetComponent<MapDecoration>();
      return Instantiate<MapDecoration>(decoration, MapArea);
    }

    public void Unload(GameObject obj)
    {
      Destroy(obj);
    }

    public void UnloadMuseum()
    {
      // Slot objects are destroyed before each block itself. Only the block list and the artifact
      // table are cleared; MapTapDecorationDict keeps its entries.
      for (var i = 0; i < MuseumBlockList.Count; i++)
      {
        MuseumBlockList[i].UnloadAllSlots();
        Unload(MuseumBlockList[i].gameObject);
      }
      MuseumBlockList.Clear();
      MapTapArtifactDict.Clear();
    }

    public void Show()
    {
      MapArea.gameObject.SetActive(true);
    }

    public void Hide()
    {
      MapArea.gameObject.SetActive(false);
    }

    public MapDecoration GetEntranceBooth()
    {
      // SlotDict is keyed by slot name, so this looks for a slot named entrance_booth and returns
      // the first one in list order, or null.
      foreach (var museumBlockView in MuseumBlockList)
      {
        if (museumBlockView.SlotDict.ContainsKey("entrance_booth"))
        {
          return museumBlockView.SlotDict["entrance_booth"];
        }
      }

      return null;
    }

    /// <summary>
    /// Prefers a cached effect. If the cache has none, or the cached object lacks the component, a
    /// new instance is created under MapArea, and callers reparent it.
    /// </summary>
    public MapTrendEffect LoadTrendEffect()
    {
      MapTrendEffect trendEffect = null;
      var gameObject = CacheManager.GetGameObject(MapTrendEffectCacheKey);
      if (gameObject != null)
      {
        trendEffect = gameObject.GetComponent<MapTrendEffect>();
      }
      if (trendEffect == null)
      {
        trendEffect = Instantiate(MapTrendEffectPrefab, MapArea).GetComponent<MapTrendEffect>();
      }
      return trendEffect;
    }

    public void CacheTrendEffect(MapTrendEffect trendEffect)
    {
      CacheManager.CacheGameObject(MapTrendEffectCacheKey, trendEffect.gameObject);
    }

    public MapFireEffect LoadFireEffect()
    {
      MapFireEffect fireEffect = null;
      var gameObject = CacheManager.GetGameObject(MapFireEffectCacheKey);
      if (gameObject != null)
      {
        fireEffect = gameObject.GetComponent<MapFireEffect>();
      }
      if (fireEffect == null)
      {
        fireEffect = Instantiate(MapFireEffectPrefab, MapArea).GetComponent<MapFireEffect>();
      }
      return fireEffect;
    }

    public void CacheFireEffect(MapFireEffect fireEffect)
    {
      CacheManager.CacheGameObject(MapFireEffectCacheKey, fireEffect.gameObject);
    }
	}
}
