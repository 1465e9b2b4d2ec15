/*
 * Runtime state of one museum block, wrapping its MuseumBlock definition. It adds unlock, artifact
 * and position state plus lists of waypoints and action ids. Position raises PropertyChanged only
 * when the new value differs, while the two effect triggers raise it on every set, so assigning
 * the same value again still fires them. UnlockOrder, ExhibitIndex, Type and IsConstruction read
 * straight through to the definition.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Service;
using Melsatra.Utils;
using UnityEngine;

namespace LORVAFEN.Models
{
	public class UserMuseumBlock : INotifyPropertyChanged, IMuseumBlock
	{
		public UserMuseumBlock(MuseumBlock museumBlock)
		{
			this.MuseumBlock = museumBlock;
			// MapPath appends this block's lane and fountain waypoints to this list, so it must
			// exist from construction.
			this.WaypointList = new List<IPathTarget>();
			this.ActionIdsList = new List<int>();
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public MuseumBlock MuseumBlock
		{
			get; protected set;
		}

		public bool IsUnlocked 
		{
			get;
			set;
		}

		public List<IPathTarget> WaypointList 
		{
			get; protected set;
		}

		public List<int> ActionIdsList 
		{
			get; protected set;
		}

		Vector3 _position;
		public Vector3 Position 
		{
			get { 
				return this._position; 
			}
			set {
				// The equality check suppresses the event when the same position is assigned
				// again.
				if (this._position != value)
				{
					this._position = value;
					PropertyChangedExtensions.RaisePropertyChanged(this, "Position", PropertyChanged);
				}
			}
		}

		public bool HasArtifact 
		{
			get;
			set;
		}

		string _TriggerTrendEffect;
		public string TriggerTrendEffect
		{
			get
			{
				return this._TriggerTrendEffect;
			}
			set
			{
				this._TriggerTrendEffect = value;
				PropertyChangedExtensions.RaisePropertyChanged(this, "TriggerTrendEffect", PropertyChanged);
			}
		}

		bool _TriggerFireEffect;
		public bool TriggerFireEffect
		{
			get
			{
				return this._TriggerFireEffect;
			}
			set
			{
				this._TriggerFireEffect = value;
				PropertyChangedExtensions.RaisePropertyChanged(this, "TriggerFireEffect", PropertyChanged);
			}
		}

		public int UnlockOrder {
			get {
				return this.MuseumBlock.UnlockOrder;
			}
		}

		public int ExhibitIndex {
			get {
				return this.MuseumBlock.ExhibitIndex;
			}
		}

		public bool IsConstruction {
			get {
				return this.MuseumBlock.Type == MuseumBlockType.Construction;
			}
		}

		public string Type {
			get {
				return this.MuseumBlock.Type;
			}
		}

		/// <summary>
		/// The constructor does not create SlotList, so it stays null until assigned.
		/// </summary>
		public List<UserMapSlot> SlotList 
		{
			get;
			set;
		}

	}
}
