/*
 * Builds and walks a visitor path as one ordered list of waypoints across the museum blocks. Each
 * block adds bottom-lane points, inserted before the fountain entry, and top-lane points, inserted
 * after the fountain exit. As a result, the list runs along the bottom lane into the fountain and
 * then back along the top lane. GeneratePath must run first because it creates the fountain points
 * and sets the density; AddNewMuseumBlockWaypoints then extends the path one block at a time.
 * After each change, the fountain points are repositioned and every Sequence is renumbered, and
 * the target queries follow the list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite4Unity3d;
using LORVAFEN.Models;
using UnityEngine;

namespace LORVAFEN.Service
{
    public class MapPath : IPath
    {
        Waypoint _fountainEntry;
        Waypoint _fountainPos;
        Waypoint _fountainExit;

        /// <summary>
        /// Left offset of the path. Positions use blockIndex - 1, so the block at index 1 starts
        /// exactly here.
        /// </summary>
        private const float _startX = -320f;
        /// <summary>
        /// Number of blocks given lane points so far. It supplies the next block's index and gates
        /// creation of the fountain points.
        /// </summary>
        private int _blockCount = 0;
        private int _fountainIndex;
        /// <summary>
        /// Points per lane per block. It is set to 5 by the first GeneratePath call and stays zero
        /// before that.
        /// </summary>
        private int _density;
        public MapPath() { }
        List<IPathTarget> _waypoints; 
        public List<IPathTarget> Waypoints
        {
            get 
            {
                // Created lazily on first access, so this getter never returns null.
                if (this._waypoints == null)
                {
                    this._waypoints = new List<IPathTarget>();
                }
                return this._waypoints;
            }
        }

        /// <summary>
        /// Each new waypoint takes the next global id from Waypoint.GenerateWaypointId.
        /// </summary>
        private Waypoint CreateWaypoint(Vector3 position, WaypointTag tag = WaypointTag.None)
        {
            
            Waypoint newWaypoint = new Waypoint
            {
                Position = position,
                Id = Waypoint.GenerateWaypointId(),
                Tag = tag
            };
            return newWaypoint;
        }

		public void GeneratePath(List<UserMuseumBlock> blockList)
		{
            // The three fountain points are created only while no block has been inserted yet.
            if (this._blockCount == 0)
            {
                this._density = 5;

                this._fountainEntry = CreateWaypoint(Vector3.zero, WaypointTag.BottomLane);
                this._fountainPos = CreateWaypoint(Vector3.zero, WaypointTag.None);
                this._fountainExit = CreateWaypoint(Vector3.zero, WaypointTag.TopLane);

                // Insert Fountain
                this.Waypoints.Add(this._fountainEntry);
                this.Waypoints.Add(this._fountainPos);
                this.Waypoints.Add(this._fountainExit);

                // First() throws if no block has type "fountain". The fountain block owns the
                // three fountain points.
                UserMuseumBlock fountainBlock = blockList.Where(x => x.MuseumBlock.Type == "fountain").First();
                fountainBlock.WaypointList.Add(this._fountainEntry);
				fountainBlock.WaypointList.Add(this._fountainPos);
				fountainBlock.WaypointList.Add(this._fountainExit);

            }

            // Looked up again on every call, so it reflects the list passed in.
            this._fountainIndex = blockList.IndexOf(blockList.Where(x => x.MuseumBlock.Type == "fountain").First());

			// The last two blocks of the list get no lane points here. Each earlier block,
			// including the fountain block if it is among them, is inserted under its list index.
			for (var i = 0; i < blockList.Count - 2; i++)
            {
				this.InsertMuseumBlockWaypoint(this._density, i, blockList[i]);
            }

			this.RecalculateWaypoints(this._density, this._fountainIndex);
		}

		public void AddNewMuseumBlockWaypoints(UserMuseumBlock newBlock)
		{
			this.InsertMuseumBlockWaypoint(this._density, this._blockCount, newBlock);
            // Raising the fountain index by one moves the fountain points one block width to the
            // right.
            this._fountainIndex++;
			this.RecalculateWaypoints(this._density, this._fountainIndex);
        }

		private void InsertMuseumBlockWaypoint(int density, int blockIndex, UserMuseumBlock newBlock)
		{
			// Insert Bottom Lane
			for (var d = 0; d < density; d++)
			{
				// x is the start, plus (blockIndex - 1) block widths, plus d steps of
				// width/density. For example, with a block width of 400 and density 5, block 2,
				// point 3 sits at -320 + 400 + 240 = 320.
				Vector3 position = new Vector3(_startX + (blockIndex - 1) * MapConfig.BlockWidth + MapConfig.BlockWidth / density * d, MapConfig.PathBottomLaneY, 0f);

				Waypoint newWaypoint = CreateWaypoint(position, WaypointTag.BottomLane);
				// Inserting each point just before the fountain entry keeps the bottom lane in
				// ascending block and d order ahead of the fountain.
				this.Waypoints.Insert(this.Waypoints.IndexOf(this._fountainEntry), newWaypoint);
				// Update Museum Waypoint Info
				newBlock.WaypointList.Add(newWaypoint);
			}

			// Insert Top Lane  
			for (var d = 0; d < density; d++)
			{
				Vector3 position = new Vector3(_startX + (blockIndex - 1) * MapConfig.BlockWidth + MapConfig.BlockWidth / density * d, MapConfig.PathTopLaneY, 0f);
				Waypoint newWaypoint = CreateWaypoint(position, WaypointTag.TopLane);
				// Inserting just after the fountain exit pushes earlier points back. The top lane
				// therefore runs from the newest block's highest d down to the first block's d =
				// 0.
				this.Waypoints.Insert(this.Waypoints.IndexOf(this._fountainExit) + 1, newWaypoint);

				newBlock.WaypointList.Add(newWaypoint);
			}

			// Incremented once per block, so the next AddNewMuseumBlockWaypoints call uses the
			// following index.
			this._blockCount++;
		}

		private void RecalculateWaypoints(int density, int fountainIndex) 
		{
			// Half the spacing between lane points; with a width of 400 and density 5 this is 40,
			// placing the fountain points between d = 0 and d = 1 of the fountain's block slot.
			float halfDis = MapConfig.BlockWidth / density / 2f;
			this._fountainEntry.Position = new Vector3(_startX + (fountainIndex - 1) * MapConfig.BlockWidth + halfDis, MapConfig.PathBottomLaneY, 0);
			this._fountainExit.Position = new Vector3(_startX + (fountainIndex - 1) * MapConfig.BlockWidth + halfDis, MapConfig.PathTopLaneY, 0);
			// The central fountain point sits at a fixed y of -560, apart from both lanes.
			this._fountainPos.Position = new Vector3(_startX + (fountainIndex - 1) * MapConfig.BlockWidth + halfDis, -560f, 0);

			// Recalculate Waypoint Sequence
			for (var i = 0; i < this.Waypoints.Count; i++)
			{
				// Every Sequence is renumbered to its list index, because each insertion shifts
				// the points after it.
				this.Waypoints[i].Sequence = i;
			}

		}
        
        public IPathTarget GetNextTarget(IPathTarget currentTarget)
        {
            // IndexOf gives -1 for a target not on the path, which makes index 0, and the check
            // turns that into null rather than the first point; the last point also yields null.
            var index = this.Waypoints.IndexOf(currentTarget) + 1;

            if (index > 0 && index < this.Waypoints.Count)
            {
                return this.Waypoints[index];
            }
            else {
                return null;
            }
        }

        public IPathTarget GetFirstTarget()
        {
            if (this.Waypoints.Count > 0)
            {
                return this.Waypoints[0];
            }
            return null;
        }

        public bool HasNext(IPathTarget currentTarget)
        {
            var index = this.Waypoints.IndexOf(currentTarget) + 1;
            // Mirrors GetNextTarget: true exactly when GetNextTarget would return a waypoint.
            return index > 0 && index < this.Waypoints.Count;
        }

        public Vector3 GetStartPosition()
        {
            // Unlike GetFirstTarget, this throws when the path is empty.
            return this.Waypoints[0].Position;
        }
    }
}
