/*
 * Spawns visitors on a timer, walks each one along a map path, and removes those with nowhere left
 * to go. ProgressTime is the only entry point and is meant to be called with each frame's elapsed
 * time. On each call it counts the spawn timer down, spawns at most one visitor, and moves every
 * walking visitor toward its current target. When a visitor arrives, it first offers a map action
 * and falls back to the next path target. Spawns and despawns are published through
 * change-notifying properties that listeners read in their handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Melsatra;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.Views;
using UnityEngine;

namespace LORVAFEN.Controllers
{
    public class VisitorController : IVisitorController, INotifyPropertyChanged
    {
        /// <summary>
        /// Random.Range with int bounds excludes the upper bound, so a draw gives level 3, 4 or 5,
        /// and the repeat bump can lift a 5 to 6; speed is level × 50, so 150 to 300 units per
        /// second.
        /// </summary>
        private const int MinWalkSpeedLevel = 3;
        private const int MaxWalkSpeedLevel = 6;
        private const float WalkSpeedLevelAmount = 50f;
        /// <summary>
        /// Consecutive spawns take vertical offsets that cycle through 0, +20 and -20, so visitors
        /// sharing a path do not overlap.
        /// </summary>
        private const float VisitorYOffSetAmount = 20f;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The list is created lazily on first access, so it is never null.
        /// </summary>
        private List<VisitorContainer> VisitorList
        {
            get
            {
                if (_visitorList == null)
                {
                    _visitorList = new List<VisitorContainer>();
                }

                return _visitorList;
            }
        }

        /// <summary>
        /// The event fires only when the count actually changes.
        /// </summary>
        public int TotalVisitors
        {
            get
            {
                return _totalVisitors;
            }

            set
            {
                if (_totalVisitors != value)
                {
                    _totalVisitors = value;
                    this.RaisePropertyChanged("TotalVisitors", PropertyChanged);
                }
            }
        }

        /// <summary>
        /// Holds the most recently spawned container; listeners read it when the change event
        /// fires.
        /// </summary>
        public IVisitorContainer TriggerVisitorSpawned
        {
            get
            {
                return _triggerVisitorSpawned;
            }

            set
            {
                if (_triggerVisitorSpawned != value)
                {
                    _triggerVisitorSpawned = value;
                    this.RaisePropertyChanged("TriggerVisitorSpawned", PropertyChanged);
                }
            }
        }

        public IMapVisitor TriggerVisitorDespawned
        {
            get
            {
                return _triggerVisitorDespawned;
            }

            set
            {
                if (_triggerVisitorDespawned != value)
                {
                    _triggerVisitorDespawned = value;
                    this.RaisePropertyChanged("TriggerVisitorDespawned", PropertyChanged);
                }
            }
        }

        private IVisitorService VisitorService
        {
            get;
            set;
        }

        private IMapController MapController
        {
            get;
            set;
        }

        private IMapActionController MapActionController
        {
            get;
            set;
        }

        public VisitorController(IVisitorService visitorService, IMapActionController mapActionController, IMapController mapController)
        {
            MapActionController = mapActionController;
            VisitorService = visitorService;
            this.MapController = mapController;
        }

        public void ProgressTime(float deltaTime)
        {
            // The timer starts at 0, so the first call spawns straight away if there is room.
            _spawnCustomerRemainTime -= deltaTime;

            if (CanSpawnVisitor())
            {
                SpawnVisitor();

                // The timer is reset only after a spawn. While the map is full the timer stays at
                // or below zero, so the next free slot is filled on the very next call.
                _spawnCustomerRemainTime = VisitorService.CustomerSpawnTime;
            }

            // Despawns are collected and applied after the loop, because removing items from
            // VisitorList inside the foreach would throw.
            List<VisitorContainer> despawnVisitorList = new List<VisitorContainer>();

            foreach (var item in VisitorList)
            {
                if (item.State == VisitorState.Walk)
                {
                    // MoveTowards never overshoots the target. For example, at 0.02 s and speed
                    // 200 the visitor moves at most 4 units.
                    item.Position = Vector3.MoveTowards(item.Position, item.CurrentTarget.Position + item.Offset, deltaTime * item.WalkSpeed);

                    if (Vector3.Distance(item.Position, item.CurrentTarget.Position + item.Offset) <= MapConfig.PathErrorMargin)
                    {
                        // The visitor is marked Arrived before the action attempt. If the action
                        // runs, the visitor stays Arrived and this loop no longer moves it.
                        item.State = VisitorState.Arrived;

                        if (!MapActionController.AttemptMapAction(item)) // try perform action, if action not perfomed, try goto next target 
                        {
                            IPathTarget target = item.PathManager.GetNextTarget(item.CurrentTarget);
                            if (target != null) // got valid next target
                            {
                                item.CurrentTarget = target;
                                item.State = VisitorState.Walk;
                                item.PlayWalkAnimation();
                            }
                            else    // not any viable target
                            {
                                // When no next target exists, the visitor is queued for removal.
                                item.State = VisitorState.Despawn;
                                despawnVisitorList.Add(item);
                            }
                        }
                    }
                }
            }

            if (despawnVisitorList.Count > 0)
            {
                for (int i = 0; i < despawnVisitorList.Count; ++i)
                {
                    DespawnVisitor(despawnVisitorList[i]);
                }

                despawnVisitorList.Clear();
            }
        }

        private void SpawnVisitor()
        {
            IPathTarget t = VisitorService.MapPath.GetFirstTarget();

            // A missing first target aborts the spawn before any state changes, so neither the
            // count nor the timer's reset is affected.
            if (t == null)
            {
                Debug.LogError("Failed to get path, spawn visitor fail.");

                return;
            }

            LORVAFEN.Models.Visitor visitor = VisitorService.GenerateVisitor();

            VisitorContainer container = new VisitorContainer(VisitorService.MapPath.GetFirstTarget());

            container.Visitor = visitor;
            container.PathManager = VisitorService.MapPath;
            // The visitor starts exactly on the first target without its offset, then walks over
            // to the offset point.
            container.Position = container.CurrentTarget.Position;
            container.State = VisitorState.Walk;

            int level = UnityEngine.Random.Range(MinWalkSpeedLevel, MaxWalkSpeedLevel);

            // Bumping a level equal to the previous one ensures two consecutive visitors never
            // share a speed. For example, last 4 and drawn 4 gives 5.
            if (level == _lastWalkSpeedLevel)
            {
                level++;

                if (level > MaxWalkSpeedLevel)
                {
                    level = MinWalkSpeedLevel;
                }
            }

            _lastWalkSpeedLevel = level;

            container.WalkSpeed = _lastWalkSpeedLevel * WalkSpeedLevelAmount;

            // Trace: spawn 1 uses index 0 (offset 0), which becomes 1; spawn 2 uses 1 (offset
            // +20), which becomes 2 and is reset to -1; spawn 3 uses -1 (offset -20), which
            // becomes 0.
            container.Offset = new Vector3(0, VisitorYOffSetAmount * _spawnOffsetIndex++, 0);
            container.PlayWalkAnimation();

            container.ActionList = VisitorService.CreateActionList(container.Visitor.VisitorActionChanceSetId);

            if (_spawnOffsetIndex > 1)
            {
                _spawnOffsetIndex = -1;
            }

            TotalVisitors++;
            VisitorList.Add(container);

            // The trigger is set last, so the container is fully configured when listeners read
            // it.
            TriggerVisitorSpawned = container;
        }

        private void DespawnVisitor(VisitorContainer vc)
        {
            VisitorList.Remove(vc);

            TotalVisitors--;

            // Listeners receive the visitor's view so they can remove its visual.
            TriggerVisitorDespawned = vc.View;
        }

        private bool CanSpawnVisitor()
        {
            // Both a free slot and an expired timer are required.
            return TotalVisitors < VisitorService.MaxCustomerCount && _spawnCustomerRemainTime <= 0;
        }

        private float _spawnCustomerRemainTime = 0;
        private int _spawnOffsetIndex = 0;
        private List<VisitorContainer> _visitorList;
        private int _totalVisitors;
        private IVisitorContainer _triggerVisitorSpawned;
        IMapVisitor _triggerVisitorDespawned;

        /// <summary>
        /// This starts at 0, which no draw can equal, so the first visitor keeps its drawn level.
        /// </summary>
        private float _lastWalkSpeedLevel;
    }
}
