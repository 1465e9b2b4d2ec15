/*
 * Keeps the map's visitor views in step with the visitor controller. A spawn trigger takes a
 * MapVisitor from the pool or instantiates one, binds it to the spawned container and marks it
 * active. Each frame, active visitors are moved, and those whose state is Despawn are hidden and
 * returned to the pool. It also loads and unloads characters for map slots when the map action
 * controller triggers them; the controllers are set only by Init, which also makes the
 * subscriptions.
 */
using Melsatra;
using System.Collections.Generic;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.Views;
using UnityEngine;

public class MapVisitorView : DisposableMono
{
  public List<MapVisitor> VisitorPool
  {
    get
    {
      if (_visitorPool == null)
      {
        _visitorPool = new List<MapVisitor>();
      }
      return _visitorPool;
    }
  }
  private List<MapVisitor> _visitorPool;

  public List<MapVisitor> ActiveVisitorList
  {
    get
    {
      if (_activeVisitorList == null)
      {
        _activeVisitorList = new List<MapVisitor>();
      }
      return _activeVisitorList;
    }
  }
  private List<MapVisitor> _activeVisitorList;

  private List<MapVisitor> DespawnVisitorList
  {
    get
    {
      if (_despawnVisitorList == null)
      {
        _despawnVisitorList = new List<MapVisitor>();
      }
      return _despawnVisitorList;
    }
  }
  private List<MapVisitor> _despawnVisitorList;

  private List<MapCharacterSlot> MapCharacterSlotList
  {
    get
    {
      if (_mapCharacterSlotList == null)
      {
        _mapCharacterSlotList = new List<MapCharacterSlot>();
      }
      return _mapCharacterSlotList;
    }
  }
	private List<MapCharacterSlot> _mapCharacterSlotList;

  private IMapActionController MapActionController { get; set; }
  private ICharacterController CharacterController { get; set; }
  private IVisitorController VisitorController { get; set; }

  private MapView MapView { get; set; }

  public MapVisitor VisitorPrefab;
  public Transform VisitorArea;

  public void Init(IMapActionController mapActionController, ICharacterController characterController, IVisitorController visitorController, MapView mapView)
  {
    MapActionController = mapActionController;
    CharacterController = characterController;
    VisitorController = visitorController;

    AddDisposable(MapActionController.SubscribeWeakly(() => MapActionController.TriggerLoadMapSlot, LoadMapSlot));
    AddDisposable(MapActionController.SubscribeWeakly(() => MapActionController.TriggerUnloadMapSlot, UnloadMapSlot));

	  AddDisposable(VisitorController.SubscribeWeakly(() => VisitorController.TriggerVisitorSpawned, SpawnVisitor));

    MapView = mapView;
  }

  public void Update()
  {
    // Despawning visitors are only collected here, because removing from ActiveVisitorList while
    // enumerating it would throw.
    foreach (var visitor in ActiveVisitorList)
    {
      if (visitor.Visitor.State == VisitorState.Despawn)
      {
        DespawnVisitorList.Add(visitor);
      }
      else
      {
        visitor.UpdatePosition();
      }
    }

    // Cache visitors
    if (DespawnVisitorList.Count > 0)
    {
      // Pooled visitors are hidden but keep their old container until SetVisitor rebinds them.
      foreach (var visitor in DespawnVisitorList)
      {
        ActiveVisitorList.Remove(visitor);
        VisitorPool.Add(visitor);
        visitor.SetVisible(false);
      }
      DespawnVisitorList.Clear();
    }
  }

  public void SpawnVisitor()
  {
    var visitorContainer = VisitorController.TriggerVisitorSpawned;
    MapVisitor visitor;
    // Reuses the longest-pooled visitor first; only an empty pool creates a new instance.
    if (VisitorPool.Count > 0)
    {
      visitor = VisitorPool[0];
      VisitorPool.RemoveAt(0);
    }
    else
    {
      visitor = Instantiate(VisitorPrefab, VisitorArea).GetComponent<MapVisitor>();
      visitor.Init();
    }

    // SetVisitor must come before UpdatePosition, which reads the bound container's position and
    // state. SetVisible(true) then reactivates a pooled visitor that was hidden at despawn.
    visitor.SetVisitor(visitorContainer);
    visitor.UpdatePosition();
    visitor.SetVisible(true);
    // Gives the container a back reference to its view.
    visitorContainer.SetView(visitor);
    ActiveVisitorList.Add(visitor);
  }

  public void LoadMapSlot()
  {
    var mapSlotContainer = MapActionController.TriggerLoadMapSlot;
    if (mapSlotContainer != null)
    {
      // The character is parented under VisitorArea and attached to the slot at zero offset.
      var mapCharacter = CharacterController.LoadMapCharacter(mapSlotContainer.CharacterId, VisitorArea);
      mapSlotContainer.SetUICharacter(mapCharacter, Vector3.zero);
    }
    else
    {
      Debug.LogError("load map slot failed");
    }
  }

  public void UnloadMapSlot()
  {
    var mapSlotContainer = MapActionController.TriggerUnloadMapSlot;
    // Unloads only when the slot has a character; a slot without one, or no slot at all, is logged
    // rather than treated as an error.
    if (mapSlotContainer != null && mapSlotContainer.MapCharacter != null)
    {
      CharacterController.UnloadMapCharacter(mapSlotContainer.MapCharacter);
      mapSlotContainer.UnsetUICharacter();
    }
    else if (mapSlotContainer != null)
    {
      Debug.Log(string.Format("Failed to unload mapCharacterSlot character: Slot:{0}, CharacterId:{1}",
        mapSlotContainer.MapCharacterSlot.MapCharacterSlotId, mapSlotContainer.MapCharacterSlot.CharacterId));
    }
    else
    {
      Debug.Log("Failed to unload mapCharacterSlot character: no slot");
    }
  }
}
