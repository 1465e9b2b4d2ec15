/*
 * Builds and keeps the user's museum map for one layout: its blocks and decoration slots, which
 * blocks the museum level unlocks, their side-by-side positions, the visitor path, and the map
 * actions placed along that path. The block list lives in MapService.UserMapLayout, which
 * MapActionController also reads, and the action tables are written into MapActionService for
 * MapActionController's AttemptMapAction. LoadMuseum rebuilds everything and announces blocks and
 * contents through Trigger properties. Before it has run, artifact, decoration and layout triggers
 * are held back while the data still changes. Museum loads, artifact and decoration changes and
 * unlocks are appended to MapService.MapChangeLog.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Melsatra;
using UnityEngine;
using LORVAFEN.Models;
using LORVAFEN.Service;

namespace LORVAFEN.Controllers
{
	public class MapController : Disposable, IMapController, INotifyPropertyChanged
	{

		public MapController(IMapService mapService, IMapActionService mapActionService, IArtifactService artifactService,
			IDecorationService decorationService, IMuseumUpgradeService museumUpgradeService, ISwipeController swipeController,
			MapActionController mapActionController, IDecorationController decorationController)
		{
			this.MapService = mapService;
			this.MapActionService = mapActionService;
			this.ArtifactService = artifactService;
			this.DecorationService = decorationService;
			this.MuseumUpgradeService = museumUpgradeService;
			this.SwipeController = swipeController;
			this.MapActionController = mapActionController;
			// GameLogicController creates the DecorationController after this one, so this is null: the map's decorations go through DecorationService
			this.DecorationController = decorationController;

			// museum upgrade 1 (the museum level) raises CurrentMuseumLevel: blocks unlock
			AddDisposable(this.MapService.SubscribeWeakly(() => this.MapService.CurrentMuseumLevel, OnMuseumLevelChanged));

			// the controllers created after this one (and the offline progress at Init) read the user's map: its rows and layout exist from now on
			PrepareLayout(this.MapService.CurrentLayoutId);
			this.SwipeController.UpdateSwipableRange();
		}

		#region Services

		private IMapService MapService { get; set; }
		private IMapActionService MapActionService { get; set; }
		private IArtifactService ArtifactService { get; set; }
		private IDecorationService DecorationService { get; set; }
		private IMuseumUpgradeService MuseumUpgradeService { get; set; }

		#endregion

		#region Controllers

		private ISwipeController SwipeController { get; set; }
		private MapActionController MapActionController { get; set; }
		private IDecorationController DecorationController { get; set; }

		#endregion

		#region Properties

		public bool IsShowMap
		{
			get
			{
				return _isShowMap;
			}
			protected set
			{
				_isShowMap = value;
				this.RaisePropertyChanged(nameof(IsShowMap), PropertyChanged);
			}
		}

		/// <summary>
		/// Level of the museum upgrade entry; it is 0 when the user has none, which leaves only
		/// blocks with UnlockOrder 0 or below open.
		/// </summary>
		private int CurrentMuseumLevel
		{
			get
			{
				UserMuseumUpgrade userMuseumUpgrade = MuseumUpgradeService.GetUserMuseumUpgrade(MuseumUpgradeType.MuseumUpgradeId);
				return userMuseumUpgrade != null ? userMuseumUpgrade.UserLevel : 0;
			}
		}

		/// <summary>
		/// Creates the shared list in MapService when missing, so code here never sees null.
		/// </summary>
		private List<UserMuseumBlock> Layout
		{
			get
			{
				if (MapService.UserMapLayout == null)
				{
					MapService.UserMapLayout = new List<UserMuseumBlock>();
				}

				return MapService.UserMapLayout;
			}
		}

		/// <summary>
		/// Returns a new list on each read, so each trigger gets its own list holding the same
		/// block objects, locked ones included.
		/// </summary>
		private List<IMuseumBlock> LayoutBlocks
		{
			get
			{
				return Layout.Cast<IMuseumBlock>().ToList();
			}
		}

		#endregion

		#region Triggers

		public event PropertyChangedEventHandler PropertyChanged;

		public List<IMuseumBlock> TriggerLoadMuseum
		{
			get
			{
				return _TriggerLoadMuseum;
			}
			protected set
			{
				_TriggerLoadMuseum = value;
				this.RaisePropertyChanged(nameof(TriggerLoadMuseum), PropertyChanged);
			}
		}

		public List<IMuseumBlock> TriggerUpdateMuseumLayout
		{
			get
			{
				return _TriggerUpdateMuseumLayout;
			}
			protected set
			{
				_TriggerUpdateMuseumLayout = value;
				this.RaisePropertyChanged(nameof(TriggerUpdateMuseumLayout), PropertyChanged);
			}
		}

		public IUserMapArtifact TriggerLoadMapArtifact
		{
			get
			{
				return _TriggerLoadMapArtifact;
			}
			protected set
			{
				_TriggerLoadMapArtifact = value;
				this.RaisePropertyChanged(nameof(TriggerLoadMapArtifact), PropertyChanged);
			}
		}

		public IUserMapDecoration TriggerLoadMapDecoration
		{
			get
			{
				return _TriggerLoadMapDecoration;
			}
			protected set
			{
				_TriggerLoadMapDecoration = value;
				this.RaisePropertyChanged(nameof(TriggerLoadMapDecoration), PropertyChanged);
			}
		}

		public Decoration TriggerLoadInterior
		{
			get
			{
				return _TriggerLoadInterior;
			}
			protected set
			{
				_TriggerLoadInterior = value;
				this.RaisePropertyChanged(nameof(TriggerLoadInterior), PropertyChanged);
			}
		}

		private List<IMuseumBlock> _TriggerLoadMuseum;
		private List<IMuseumBlock> _TriggerUpdateMuseumLayout;
		private IUserMapArtifact _TriggerLoadMapArtifact;
		private IUserMapDecoration _TriggerLoadMapDecoration;
		private Decoration _TriggerLoadInterior;
		private bool _isShowMap;
		/// <summary>
		/// Set by the first LoadMuseum and never cleared; until then artifact, decoration and
		/// layout triggers are not raised.
		/// </summary>
		private bool _isMuseumLoaded;
		/// <summary>
		/// Layout the current Layout was built for; SetArtifact and SetDecoration change no block
		/// for records of other layouts.
		/// </summary>
		private int _layoutId;

		#endregion

		#region Map

		public void LoadMuseum(int layoutId, string museumName)
		{
			// Existing character slots are removed first, because LoadMapSlots adds without
			// checking and the rebuilt blocks are new objects.
			MapActionController.UnloadMapSlots();

			// Rebuilds blocks, positions, path and map actions for this layout, replacing the
			// previous Layout.
			PrepareLayout(layoutId);
			_isMuseumLoaded = true;
			MapService.MapChangeLog.Add(new MapChangeLog { MapChangeType = MapChangeType.LoadMuseum, Param = layoutId });

			List<UserMuseumBlock> unlockedBlocks = Layout.Where(x => x.IsUnlocked).ToList();

			// All blocks, locked ones included, are announced before the interior and the unlocked
			// blocks' contents.
			TriggerLoadMuseum = LayoutBlocks;
			TriggerLoadInterior = GetLayoutDecoration(layoutId, MapSlotType.Interior);
			// museumName may be null, in which case MapActionController keeps its previous museum
			// type.
			LoadBlockContents(unlockedBlocks, museumName);

			SwipeController.UpdateSwipableRange();
		}

		public void ShowMap()
		{
			IsShowMap = true;
		}

		public void HideMap()
		{
			IsShowMap = false;
		}

		public void SetArtifact(UserMapArtifact userMapArtifact)
		{
			if (userMapArtifact == null)
			{
				Debug.LogError("SetArtifact userMapArtifact was null");
				return;
			}

			UserMuseumBlock block = null;
			// Records of another layout change no block but are still logged.
			if (userMapArtifact.LayoutId == _layoutId)
			{
				block = Layout.FirstOrDefault(x => x.ExhibitIndex == userMapArtifact.ExhibitIndex);
			}

			if (block != null)
			{
				// An ArtifactId of 0 marks an empty exhibit.
				block.HasArtifact = userMapArtifact.ArtifactId > 0;
			}

			MapService.MapChangeLog.Add(new MapChangeLog { MapChangeType = MapChangeType.SetArtifact, Param = userMapArtifact });

			// Fires for an ArtifactId of 0 too, unlike LoadBlockContents, and only for an unlocked
			// block of the current layout.
			if (_isMuseumLoaded && block != null && block.IsUnlocked)
			{
				TriggerLoadMapArtifact = userMapArtifact;
			}
		}

		public void SetDecoration(UserMapDecoration userMapDecoration)
		{
			if (userMapDecoration == null)
			{
				Debug.LogError("SetDecoration userMapDecoration was null");
				return;
			}

			// A missing UserDecoration gives a null decoration: matching slots keep the decoration
			// they have, but isShown is still worked out.
			Decoration decoration = userMapDecoration.UserDecoration != null ? userMapDecoration.UserDecoration.Decoration : null;
			bool isShown = false;

			if (userMapDecoration.LayoutId == _layoutId)
			{
				foreach (UserMuseumBlock block in Layout)
				{
					// Slots of locked blocks are updated too, so they already carry the decoration
					// when their block unlocks; isShown becomes true when any matching slot sits
					// in an unlocked block.
					foreach (UserMapSlot slot in block.SlotList.Where(x => x.MapSlot.DecoType == userMapDecoration.Type))
					{
						if (decoration != null)
						{
							slot.Decoration = decoration;
						}

						isShown |= block.IsUnlocked;
					}
				}
			}

			MapService.MapChangeLog.Add(new MapChangeLog { MapChangeType = MapChangeType.SetDecoration, Param = userMapDecoration });

			// the map view puts the decoration in every shown slot of its type
			if (_isMuseumLoaded && isShown)
			{
				TriggerLoadMapDecoration = userMapDecoration;
			}

			// The interior trigger does not wait for a loaded museum.
			if (userMapDecoration.Type == MapSlotType.Interior && decoration != null && userMapDecoration.LayoutId == _layoutId)
			{
				TriggerLoadInterior = decoration;
			}
		}

		public void SetFireAnimation(int exhibitIndex, bool isOn)
		{
			// Searches all blocks, locked ones included.
			UserMuseumBlock block = Layout.FirstOrDefault(x => x.ExhibitIndex == exhibitIndex);
			if (block != null)
			{
				block.TriggerFireEffect = isOn;
			}
			else
			{
				Debug.LogWarning(string.Format("SetFireAnimation: no museum block with exhibit index {0} in layout {1}", exhibitIndex, _layoutId));
			}
		}

		// the block at this place among the shown blocks (0 is the first buffer), as the swipe index + 1 counts them
		public IMuseumBlock GetUserMuseumBlock(int blockIndex)
		{
			// Uses the same unlocked-only order as UpdateBlockPositions, so index i is the block
			// at x = BlockWidth * (i - ShiftPositionIndex); an index out of range gives null.
			return Layout.Where(x => x.IsUnlocked).ElementAtOrDefault(blockIndex);
		}

		#endregion

		#region Unlock

		/// <summary>
		/// Runs when MapService reports a new CurrentMuseumLevel, but reads the level from
		/// MuseumUpgradeService. Blocks only ever go from locked to unlocked here: at level 3,
		/// locked blocks with UnlockOrder 3 or lower open, and a block of order 4 stays shut.
		/// </summary>
		public void OnMuseumLevelChanged()
		{
			int museumLevel = CurrentMuseumLevel;
			List<UserMuseumBlock> newBlocks = new List<UserMuseumBlock>();

			foreach (UserMuseumBlock block in Layout)
			{
				if (!block.IsUnlocked && IsBlockUnlocked(block.MuseumBlock, museumLevel))
				{
					block.IsUnlocked = true;
					// Exhibit blocks get an unlocked artifact record, and MapService unlocks the
					// exhibit.
					if (block.ExhibitIndex > 0)
					{
						ArtifactService.CreateUserMapArtifact(_layoutId, block.UnlockOrder, block.ExhibitIndex, true);
						MapService.UnlockUserMapArtifact(_layoutId, block.ExhibitIndex);
					}

					newBlocks.Add(block);
				}
			}

			// With no newly opened block there is no repositioning, path rebuild, log entry or
			// swipe update.
			if (newBlocks.Count == 0)
			{
				return;
			}

			// Positions come first, then the path, which also rebuilds every map action; visitors
			// already inside an action keep their own UserMapAction reference and finish on it.
			UpdateBlockPositions();
			GeneratePath();
			MapService.MapChangeLog.Add(new MapChangeLog { MapChangeType = MapChangeType.UpgradeMuseum, Param = newBlocks });

			if (_isMuseumLoaded)
			{
				TriggerUpdateMuseumLayout = LayoutBlocks;
				// Only the new blocks' contents load, with a null museum name so
				// MapActionController keeps its current type.
				LoadBlockContents(newBlocks, null);
			}

			SwipeController.UpdateSwipableRange();
		}

		#endregion

		#region Layout

		// blocks, slots and their decorations, the user's map rows, block places, the path and its actions
		private void PrepareLayout(int layoutId)
		{
			// Set first, since the content loads and the SetArtifact and SetDecoration checks
			// compare against it.
			_layoutId = layoutId;

			List<int> blockIdList;
			if (!MapService.MapLayoutDict.TryGetValue(layoutId, out blockIdList))
			{
				// An unknown layout leaves an empty Layout, an empty path and no map actions.
				Debug.LogError(string.Format("Map layout not found: {0}", layoutId));
				blockIdList = new List<int>();
			}

			int museumLevel = CurrentMuseumLevel;
			List<UserMuseumBlock> layout = new List<UserMuseumBlock>();
			foreach (int museumBlockId in blockIdList)
			{
				MuseumBlock museumBlock = MapService.GetMuseumBlock(museumBlockId);
				// Blocks without a slot dictionary are left out of the layout entirely.
				if (museumBlock == null || museumBlock.MapSlotDictionary == null)
				{
					Debug.LogError(string.Format("Museum block has no slots: {0}", museumBlockId));
					continue;
				}

				UserMuseumBlock block = new UserMuseumBlock(museumBlock);
				block.IsUnlocked = IsBlockUnlocked(museumBlock, museumLevel);
				block.SlotList = CreateSlotList(layoutId, museumBlock);

				if (block.ExhibitIndex > 0)
				{
					// The returned record may still be locked for a block the current level opens;
					// in that case MapService unlocks it.
					UserMapArtifact userMapArtifact = ArtifactService.CreateUserMapArtifact(layoutId, museumBlock.UnlockOrder, block.ExhibitIndex, block.IsUnlocked);
					if (block.IsUnlocked && !userMapArtifact.IsUnlocked)
					{
						MapService.UnlockUserMapArtifact(layoutId, block.ExhibitIndex);
					}

					block.HasArtifact = userMapArtifact.ArtifactId > 0;
				}

				layout.Add(block);
			}

			// Stored before positioning and path building, because both read Layout, which is this
			// list.
			MapService.UserMapLayout = layout;

			UpdateBlockPositions();
			GeneratePath();
		}

		// museum_block.unlock_order is the museum level the block opens at, 0 meaning always
		private bool IsBlockUnlocked(MuseumBlock museumBlock, int museumLevel)
		{
			return museumBlock.UnlockOrder <= museumLevel;
		}

		private List<UserMapSlot> CreateSlotList(int layoutId, MuseumBlock museumBlock)
		{
			List<UserMapSlot> slotList = new List<UserMapSlot>();
			foreach (MapSlot mapSlot in museumBlock.MapSlotDictionary.Values)
			{
				Decoration decoration = GetLayoutDecoration(layoutId, mapSlot.DecoType);
				// A slot with no configured decoration is dropped, so it gets no map actions
				// either.
				if (decoration == null)
				{
					Debug.LogError(string.Format("No decoration for slot {0} ({1}) of layout {2}", mapSlot.Name, mapSlot.DecoType, layoutId));
					continue;
				}

				// Called once per slot, so slots sharing a DecoType make this call with the same
				// arguments.
				DecorationService.CreateUserMapDecoration(layoutId, mapSlot.DecoType, decoration.DecorationId);
				slotList.Add(new UserMapSlot { MapSlot = mapSlot, Decoration = decoration });
			}

			return slotList;
		}

		private Decoration GetLayoutDecoration(int layoutId, string decoType)
		{
			UserMapDecoConfig config = MapService.GetUserMapLayoutConfig(layoutId, decoType);
			return config != null ? MapService.GetDecoration(config.DecorationId) : null;
		}

		// shown blocks stand side by side, the second one (the first exhibit) at the centre
		private void UpdateBlockPositions()
		{
			int index = 0;
			foreach (UserMuseumBlock block in Layout)
			{
				if (block.IsUnlocked)
				{
					// Locked blocks are skipped and keep their old Position. The k-th unlocked
					// block, counting from 0, lands at BlockWidth * (k - ShiftPositionIndex), so k
					// = ShiftPositionIndex sits at x 0.
					block.Position = new Vector3(MapConfig.BlockWidth * (index - MapConfig.ShiftPositionIndex), 0f, 0f);
					index++;
				}
			}
		}

		// artifacts, map characters and caretakers of blocks the view has just shown
		private void LoadBlockContents(List<UserMuseumBlock> blocks, string museumName)
		{
			// Only exhibit blocks with an artifact record are considered; empty exhibits
			// (ArtifactId 0) get no load trigger.
			List<UserMapArtifact> userMapArtifactList = blocks
				.Where(x => x.ExhibitIndex > 0)
				.Select(x => ArtifactService.GetUserMapArtifact(_layoutId, x.ExhibitIndex))
				.Where(x => x != null)
				.ToList();

			foreach (UserMapArtifact userMapArtifact in userMapArtifactList)
			{
				if (userMapArtifact.ArtifactId > 0)
				{
					TriggerLoadMapArtifact = userMapArtifact;
				}
			}

			// Map characters load before caretakers; LoadMapCaretaker then finds each caretaker's
			// CharacterId-0 row on its own.
			MapActionController.LoadMapSlots(museumName, blocks);

			foreach (UserMapArtifact userMapArtifact in userMapArtifactList)
			{
				if (userMapArtifact.CaretakerId > 0)
				{
					MapActionController.LoadMapCaretaker(userMapArtifact.ExhibitIndex, userMapArtifact.CaretakerId);
				}
			}
		}

		#endregion

		#region Path

		private void GeneratePath()
		{
			foreach (UserMuseumBlock block in Layout)
			{
				// Every block's waypoints are cleared, locked ones too, so no old waypoint remains
				// for GetNearestWaypoint.
				block.WaypointList.Clear();
			}

			List<UserMuseumBlock> pathBlockList = Layout.Where(x => x.IsUnlocked).ToList();
			MapPath mapPath = new MapPath();
			// With no unlocked block, an empty MapPath is stored and no actions are made.
			if (pathBlockList.Count > 0)
			{
				mapPath.GeneratePath(pathBlockList);
			}

			MapService.MapPath = mapPath;
			CreateMapActions(mapPath);
		}

		// one action per map_action slot for every shown object (decoration slot, and the artifact of an exhibit),
		// entered from the nearest waypoint of its block
		private void CreateMapActions(MapPath mapPath)
		{
			// All three tables are rebuilt from scratch; MapActionController's AttemptMapAction
			// reads WaypointActionIdsDict and UserMapActionDict.
			MapActionService.UserMapActionDict.Clear();
			MapActionService.MapActionLookupDict.Clear();
			MapActionService.WaypointActionIdsDict.Clear();

			foreach (UserMuseumBlock block in Layout.Where(x => x.IsUnlocked))
			{
				foreach (UserMapSlot slot in block.SlotList)
				{
					// A slot's CustomPosition takes priority over its decoration's X, Y and Z.
					Vector3 objectPosition = slot.MapSlot.CustomPosition.HasValue
						? slot.MapSlot.CustomPosition.Value
						: new Vector3(slot.Decoration.X, slot.Decoration.Y, slot.Decoration.Z);
					CreateMapActions(mapPath, block, slot.MapSlot.DecoType, objectPosition);
				}

				if (block.ExhibitIndex > 0)
				{
					// An exhibit's artifact gets actions of the Artifact type at a zero object
					// position.
					CreateMapActions(mapPath, block, MapSlotType.Artifact, Vector3.zero);
				}
			}
		}

		private void CreateMapActions(MapPath mapPath, UserMuseumBlock block, string decoType, Vector3 objectPosition)
		{
			foreach (int mapActionId in MapActionService.GetMapActionList(decoType))
			{
				MapAction mapAction = MapActionService.GetMapAction(mapActionId);
				if (mapAction == null)
				{
					continue;
				}

				// One UserMapAction is made per listed target spot, each for one visitor, so an
				// action with two spots lets two visitors use the object at once.
				foreach (Vector3 targetSpot in mapAction.SlotList)
				{
					UserMapAction userMapAction = new UserMapAction(mapAction)
					{
						MuseumBlock = block,
						ObjectPosition = objectPosition,
						TargetSpot = targetSpot,
						ExhibitId = block.ExhibitIndex,
						MaxVisitors = 1,
					};

					IPathTarget entryPoint = GetNearestWaypoint(mapPath, block, userMapAction.TargetPosition);
					// When the path has no waypoint at all, the spot is skipped.
					if (entryPoint == null)
					{
						continue;
					}

					userMapAction.EntryPoint = entryPoint;
					// Visitors leave by the same waypoint they came in from.
					userMapAction.ExitPoint = entryPoint;

					// Keyed by InstanceId, the id that WaypointActionIdsDict lists and that
					// AttemptMapAction matches against the MapActionContainerId entries in a
					// visitor's action list.
					MapActionService.UserMapActionDict[userMapAction.InstanceId] = userMapAction;

					if (!MapActionService.MapActionLookupDict.ContainsKey(mapActionId))
					{
						MapActionService.MapActionLookupDict[mapActionId] = new List<int>();
					}
					MapActionService.MapActionLookupDict[mapActionId].Add(userMapAction.InstanceId);

					if (!MapActionService.WaypointActionIdsDict.ContainsKey(entryPoint.Id))
					{
						MapActionService.WaypointActionIdsDict[entryPoint.Id] = new List<int>();
					}
					MapActionService.WaypointActionIdsDict[entryPoint.Id].Add(userMapAction.InstanceId);
				}
			}
		}

		private IPathTarget GetNearestWaypoint(MapPath mapPath, UserMuseumBlock block, Vector3 position)
		{
			// The block's own waypoints are used first, and only a block with none falls back to
			// the whole path. On equal distances the earlier waypoint wins, because OrderBy is
			// stable, and an empty list gives null.
			List<IPathTarget> candidates = block.WaypointList.Count > 0 ? block.WaypointList : mapPath.Waypoints;
			return candidates.OrderBy(x => Vector3.Distance(x.Position, position)).FirstOrDefault();
		}

		#endregion
	}
}
