/*
 * Runs the museum's map characters and visitor actions, driven by ProgressTime with the elapsed
 * time. MapSlotList holds characters placed at slot rows: map characters loaded per block by
 * LoadMapSlots and caretakers loaded per exhibit by LoadMapCaretaker, each load or removal
 * announced through a Trigger property. AttemptMapAction, given a visitor standing at a waypoint,
 * claims a free UserMapAction that MapController registered there and queues it. ProgressTime then
 * walks the visitor in, plays the action's animation steps and walks it back out. The action
 * tables read from MapActionService are rebuilt by MapController whenever its path is regenerated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Melsatra;
using UnityEngine;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.Views;

namespace LORVAFEN.Controllers
{
	public class MapActionController : Disposable, IMapActionController, INotifyPropertyChanged
	{
		/// <summary>
		/// Units within which a walking visitor counts as arrived, both when entering an action and
		/// when returning to its exit waypoint.
		/// </summary>
		private const float ArriveDistance = 10f;
		/// <summary>
		/// Used when a visitor's own WalkSpeed is 0 or less; movement is speed times deltaTime, so
		/// a deltaTime of 0.02 moves 3 units.
		/// </summary>
		private const float DefaultWalkSpeed = 150f;
		/// <summary>
		/// Length passed to PlayPanicAnimation for each map character in PlayTutorialFleeAnimation.
		/// </summary>
		private const float TutorialFleeDuration = 3f;

		public MapActionController(IMapActionService mapActionService, IMapService mapService, ICharacterController characterController)
		{
			this.MapActionService = mapActionService;
			this.MapService = mapService;
			this.CharacterController = characterController;
		}

		#region Services

		private IMapActionService MapActionService { get; set; }
		private IMapService MapService { get; set; }

		#endregion

		#region Controllers

		private ICharacterController CharacterController { get; set; }

		#endregion

		#region Properties

		// characters standing at map_character_slot places: map characters and equipped caretakers
		private List<MapSlotContainer> MapSlotList
		{
			get
			{
				// Created on first use, so callers never see null.
				if (_mapSlotList == null)
				{
					_mapSlotList = new List<MapSlotContainer>();
				}

				return _mapSlotList;
			}
		}

		// visitors busy with an action
		private List<VisitorMapAction> VisitorActionList
		{
			get
			{
				if (_visitorActionList == null)
				{
					_visitorActionList = new List<VisitorMapAction>();
				}

				return _visitorActionList;
			}
		}

		#endregion

		#region Triggers

		public event PropertyChangedEventHandler PropertyChanged;

		public MapSlotContainer TriggerLoadMapSlot
		{
			get
			{
				return _TriggerLoadMapSlot;
			}
			// Each assignment raises PropertyChanged, even when the same container is set again,
			// so every load counts as one event for listeners.
			protected set
			{
				_TriggerLoadMapSlot = value;
				this.RaisePropertyChanged(nameof(TriggerLoadMapSlot), PropertyChanged);
			}
		}

		public MapSlotContainer TriggerUnloadMapSlot
		{
			get
			{
				return _TriggerUnloadMapSlot;
			}
			protected set
			{
				_TriggerUnloadMapSlot = value;
				this.RaisePropertyChanged(nameof(TriggerUnloadMapSlot), PropertyChanged);
			}
		}

		public IMapVisitor TriggerVisitorActionFinished
		{
			get
			{
				return _TriggerVisitorActionFinished;
			}
			protected set
			{
				_TriggerVisitorActionFinished = value;
				this.RaisePropertyChanged(nameof(TriggerVisitorActionFinished), PropertyChanged);
			}
		}

		private MapSlotContainer _TriggerLoadMapSlot;
		private MapSlotContainer _TriggerUnloadMapSlot;
		private IMapVisitor _TriggerVisitorActionFinished;
		private List<MapSlotContainer> _mapSlotList;
		private List<VisitorMapAction> _visitorActionList;
		/// <summary>
		/// Set through SetObserveArtifactAnimationFunc; maps an exhibit id to the animation that
		/// replaces the sequence animations of ObserveArtifact actions.
		/// </summary>
		private Func<int, string> _observeArtifactAnimationFunc;
		/// <summary>
		/// Slot row type used to select map_character_slot rows. LoadMapSlots replaces it only with
		/// a non-null name, so later calls passing null reuse the last museum type.
		/// </summary>
		private string _museumName = MapCharacterSlotType.Default;

		#endregion

		#region World Functions

		/// <summary>
		/// When the function returns null for an exhibit, CreateAnimationList keeps the sequence's
		/// own animations.
		/// </summary>
		public void SetObserveArtifactAnimationFunc(Func<int, string> func)
		{
			_observeArtifactAnimationFunc = func;
		}

		/// <summary>
		/// Advances caretaker idle animations and every queued visitor action by deltaTime.
		/// </summary>
		public void ProgressTime(float deltaTime)
		{
			foreach (MapSlotContainer mapSlot in MapSlotList)
			{
				// Only exhibit-bound slots with a loaded character count down; the timer is not
				// reset here.
				if (mapSlot.ExhibitId > 0 && mapSlot.MapCharacter != null)
				{
					mapSlot.AnimationRemainTime -= deltaTime;
					if (mapSlot.AnimationRemainTime <= 0)
					{
						mapSlot.PlayCaretakerMapAnimation();
					}
				}
			}

			// Walks backwards so that RemoveAt on a finished entry does not shift the entries
			// still to visit.
			for (int i = VisitorActionList.Count - 1; i >= 0; --i)
			{
				if (ProgressVisitorAction(VisitorActionList[i], deltaTime))
				{
					VisitorActionList.RemoveAt(i);
				}
			}
		}

		#endregion

		#region Visitor Actions

		// a visitor arrived at a waypoint: it starts the first of its actions entered from there, if that one is free
		public bool AttemptMapAction(VisitorContainer visitor)
		{
			if (visitor == null || visitor.CurrentTarget == null || visitor.ActionList == null)
			{
				return false;
			}

			List<int> actionIds;
			// The ids are UserMapAction instance ids that MapController's CreateMapActions
			// registered for this waypoint; a waypoint with no actions ends the attempt here.
			if (!MapActionService.WaypointActionIdsDict.TryGetValue(visitor.CurrentTarget.Id, out actionIds))
			{
				return false;
			}

			MapActionContainer action;
			// Scans the visitor's own action list in its order. Each matched action is removed
			// even when its spot is full, so it is never retried. Example: waypoint ids [4, 7] and
			// list [A→7, B→2, C→4]; if 7 is full, A is dropped, C takes 4 and B stays.
			while ((action = visitor.ActionList.FirstOrDefault(x => actionIds.Contains(x.MapActionContainerId))) != null)
			{
				visitor.ActionList.Remove(action);

				UserMapAction userMapAction;
				// MapController creates every spot with MaxVisitors 1, so one visitor holds a spot
				// until FinishVisitorAction.
				if (!MapActionService.UserMapActionDict.TryGetValue(action.MapActionContainerId, out userMapAction) ||
					userMapAction.CurrentVisitors >= userMapAction.MaxVisitors)
				{
					continue;
				}

				// The spot is claimed before the walk in, so a second visitor arriving meanwhile
				// finds it taken.
				userMapAction.CurrentVisitors++;
				visitor.CurrentAction = action;
				VisitorActionList.Add(new VisitorMapAction
				{
					Visitor = visitor,
					Action = action,
					UserMapAction = userMapAction,
					AnimationList = CreateAnimationList(action),
					Phase = VisitorMapAction.ActionPhase.Enter,
				});

				return true;
			}

			return false;
		}

		private List<VisitorMapAction.Step> CreateAnimationList(MapActionContainer action)
		{
			// Computed once, so every looping step of an ObserveArtifact action plays the same
			// animation for that exhibit.
			string observeAnimation = null;
			if (action.MapActionId == MapActionType.ObserveArtifact && _observeArtifactAnimationFunc != null)
			{
				observeAnimation = _observeArtifactAnimationFunc(action.ExhibitId);
			}

			// Sequence steps loop for their Duration; a null override leaves each step's own
			// Animation in place.
			List<VisitorMapAction.Step> result = action.Sequence
				.Select(x => new VisitorMapAction.Step { Animation = observeAnimation ?? x.Animation, Duration = x.Duration, IsLoop = true })
				.ToList();

			MapAction mapAction = MapActionService.GetMapAction(action.MapActionId);
			if (mapAction != null && mapAction.EndAnimation != null)
			{
				// The end animation, when defined, runs once as the last step before
				// FinishVisitorAction.
				result.Add(new VisitorMapAction.Step { Animation = mapAction.EndAnimation.Animation, Duration = mapAction.EndAnimation.Duration, IsLoop = false });
			}

			return result;
		}

		// returns true when the visitor is back on its path
		private bool ProgressVisitorAction(VisitorMapAction visitorAction, float deltaTime)
		{
			VisitorContainer visitor = visitorAction.Visitor;
			float walkSpeed = visitor.WalkSpeed > 0 ? visitor.WalkSpeed : DefaultWalkSpeed;

			switch (visitorAction.Phase)
			{
				case VisitorMapAction.ActionPhase.Enter:
					// MoveTowards never overshoots the target, so arrival is checked after each
					// move.
					visitor.Position = Vector3.MoveTowards(visitor.Position, visitorAction.UserMapAction.TargetPosition, deltaTime * walkSpeed);
					if (Vector3.Distance(visitor.Position, visitorAction.UserMapAction.TargetPosition) <= ArriveDistance)
					{
						// The visitor snaps to SnapPosition rather than the walk target, then
						// starts the first step: index -1 plus one gives step 0. An empty
						// AnimationList finishes at once.
						visitor.Position = visitorAction.UserMapAction.SnapPosition;
						visitorAction.Phase = VisitorMapAction.ActionPhase.Perform;
						visitorAction.AnimationIndex = -1;
						PlayNextAnimation(visitorAction);
					}
					break;

				case VisitorMapAction.ActionPhase.Perform:
					// Overshoot carries over: RemainTime 0.5 with deltaTime 2 gives -1.5; a next
					// step of 1 leaves -0.5, so another step starts in the same frame; a following
					// step of 3 leaves 2.5.
					visitorAction.RemainTime -= deltaTime;
					// The Phase test stops the loop once the last step has moved the action to
					// Exit.
					while (visitorAction.Phase == VisitorMapAction.ActionPhase.Perform && visitorAction.RemainTime <= 0)
					{
						PlayNextAnimation(visitorAction);
					}
					break;

				case VisitorMapAction.ActionPhase.Exit:
					// CurrentTarget was set to the exit waypoint in FinishVisitorAction; the
					// target is that waypoint's position plus the visitor's Offset.
					Vector3 exitPosition = visitor.CurrentTarget.Position + visitor.Offset;
					visitor.Position = Vector3.MoveTowards(visitor.Position, exitPosition, deltaTime * walkSpeed);
					if (Vector3.Distance(visitor.Position, exitPosition) <= ArriveDistance)
					{
						// back at the waypoint: the visitor controller walks it on (or into its next action there)
						visitor.State = VisitorState.Walk;
						return true;
					}
					break;
			}

			return false;
		}

		private void PlayNextAnimation(VisitorMapAction visitorAction)
		{
			visitorAction.AnimationIndex++;
			if (visitorAction.AnimationIndex < visitorAction.AnimationList.Count)
			{
				VisitorMapAction.Step step = visitorAction.AnimationList[visitorAction.AnimationIndex];
				visitorAction.Visitor.PlayAnimation(step.Animation, step.IsLoop);
				// Added rather than assigned, so time already past the previous step's end is
				// taken off this step.
				visitorAction.RemainTime += step.Duration;
			}
			else
			{
				FinishVisitorAction(visitorAction);
			}
		}

		private void FinishVisitorAction(VisitorMapAction visitorAction)
		{
			VisitorContainer visitor = visitorAction.Visitor;

			// The spot is freed when the last step ends, before the visitor has walked out, so
			// another visitor can claim it during the exit walk.
			visitorAction.UserMapAction.CurrentVisitors--;
			visitor.CurrentAction = null;

			visitorAction.Phase = VisitorMapAction.ActionPhase.Exit;
			visitor.State = VisitorState.ActionExit;
			visitor.CurrentTarget = visitorAction.UserMapAction.ExitPoint;
			visitor.PlayWalkAnimation();

			// A visitor without a View still exits but raises no trigger.
			if (visitor.View != null)
			{
				TriggerVisitorActionFinished = visitor.View;
			}
		}

		#endregion

		#region Map Slots

		// the characters of map_character_slot rows of this museum (type "Default" or "Tutorial") standing in these blocks;
		// a row with character_id 0 is a place for the caretaker of its block's exhibit
		public void LoadMapSlots(string museumName, List<UserMuseumBlock> blockList)
		{
			if (museumName != null)
			{
				_museumName = museumName;
			}

			// Only rows whose BlockId is among the given blocks load. MapController passes all
			// unlocked blocks on a museum load and only the new ones after an unlock; rows are
			// added without checking for existing entries.
			HashSet<int> blockIds = new HashSet<int>(blockList.Select(x => x.MuseumBlock.MuseumBlockId));
			foreach (MapCharacterSlot slot in MapActionService.GetMapCharacterSlotList(_museumName))
			{
				if (slot.CharacterId > 0 && blockIds.Contains(slot.BlockId))
				{
					MapSlotContainer mapSlot = new MapSlotContainer(slot, slot.CharacterId);
					MapSlotList.Add(mapSlot);
					TriggerLoadMapSlot = mapSlot;

					// Tutorial characters start their tutorial animation right after their load
					// trigger.
					if (_museumName == MapCharacterSlotType.Tutorial)
					{
						mapSlot.PlayTutorialAnimation();
					}
				}
			}
		}

		public void UnloadMapSlots()
		{
			// Iterates a copy because the original list is changed inside the loop.
			foreach (MapSlotContainer mapSlot in MapSlotList.ToList())
			{
				MapSlotList.Remove(mapSlot);
				TriggerUnloadMapSlot = mapSlot;
			}
		}

		public void LoadMapCaretaker(int exhibitIndex, int caretakerId)
		{
			// Any caretaker already on this exhibit is removed first, so a call with caretakerId 0
			// simply clears the exhibit.
			UnloadMapCaretaker(exhibitIndex);

			// MapService.UserMapLayout is the list MapController builds, so only unlocked blocks
			// of the current layout qualify.
			UserMuseumBlock block = MapService.UserMapLayout != null
				? MapService.UserMapLayout.FirstOrDefault(x => x.ExhibitIndex == exhibitIndex && x.IsUnlocked)
				: null;
			if (block == null || caretakerId <= 0)
			{
				return;
			}

			// Caretaker places are the rows of this block with CharacterId 0 for the current
			// museum type.
			MapCharacterSlot slot = MapActionService.GetMapCharacterSlotList(_museumName)
				.FirstOrDefault(x => x.CharacterId == 0 && x.BlockId == block.MuseumBlock.MuseumBlockId);
			if (slot == null)
			{
				Debug.LogWarning(string.Format("No caretaker map slot for exhibit {0} (museum block {1}, type {2})", exhibitIndex, block.MuseumBlock.MuseumBlockId, _museumName));
				return;
			}

			MapSlotContainer mapSlot = new MapSlotContainer(slot, caretakerId);
			mapSlot.SetExhibitCaretaker(exhibitIndex);
			MapSlotList.Add(mapSlot);
			TriggerLoadMapSlot = mapSlot;
		}

		public void UnloadMapCaretaker(int exhibitIndex)
		{
			// An index of 0 would otherwise match map characters, whose slots have ExhibitId 0, as
			// PlayTutorialFleeAnimation relies on.
			if (exhibitIndex <= 0)
			{
				return;
			}

			foreach (MapSlotContainer mapSlot in MapSlotList.Where(x => x.ExhibitId == exhibitIndex).ToList())
			{
				MapSlotList.Remove(mapSlot);
				TriggerUnloadMapSlot = mapSlot;
			}
		}

		// the museum is on fire: the map characters run about
		public void PlayTutorialFleeAnimation()
		{
			foreach (MapSlotContainer mapSlot in MapSlotList)
			{
				// Only map characters with a loaded MapCharacter panic; caretaker slots are left
				// alone.
				if (mapSlot.ExhibitId == 0 && mapSlot.MapCharacter != null)
				{
					mapSlot.PlayPanicAnimation(TutorialFleeDuration);
				}
			}
		}

		#endregion

		/// <summary>
		/// Per-visitor state of one claimed action: its phase, step list, current step index (-1
		/// before the first step) and the time left in that step, which can go negative within a
		/// frame.
		/// </summary>
		private class VisitorMapAction
		{
			public enum ActionPhase
			{
				Enter,
				Perform,
				Exit,
			}

			public class Step
			{
				public string Animation;
				public float Duration;
				public bool IsLoop;
			}

			public VisitorContainer Visitor;
			public MapActionContainer Action;
			public UserMapAction UserMapAction;
			public List<Step> AnimationList;
			public ActionPhase Phase;
			public int AnimationIndex;
			public float RemainTime;
		}
	}
}
