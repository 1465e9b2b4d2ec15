/*
 * Turns taps on map objects into trigger properties that the view watches. The block that was hit
 * is looked up among the unlocked layout entries at SwipeController.CurrentIndex + 1. The tap type
 * string then decides which trigger fires. SetVisibility just forwards a flag through its own
 * trigger.
 */
using System;
using System.Linq;
using LORVAFEN.Models;
using System.ComponentModel;
using LORVAFEN.Service;

namespace LORVAFEN.Controllers
{
	public class TapUIController : Disposable, ITapUIController, INotifyPropertyChanged
	{
		public TapUIController(ISwipeController swipeController, IMapService mapService)
		{
			SwipeController = swipeController;
			MapService = mapService;
		}

		private ISwipeController SwipeController { get; set; }

		private IMapService MapService { get; set; }

		private IMapController MapController { get; set; }

		private bool _TriggerVisibilityChanged;
		public bool TriggerVisibilityChanged
		{
			get { return _TriggerVisibilityChanged; }
			set
			{
				_TriggerVisibilityChanged = value;
				this.RaisePropertyChanged("TriggerVisibilityChanged", PropertyChanged);
			}
		}

		private string _TriggerDecorationClicked;
		public string TriggerDecorationClicked
		{
			get { return _TriggerDecorationClicked; }
			set
			{
				_TriggerDecorationClicked = value;
				this.RaisePropertyChanged("TriggerDecorationClicked", PropertyChanged);
			}
		}

		private int _TriggerExhibitIndexClicked;
		public int TriggerExhibitIndexClicked
		{
			get { return _TriggerExhibitIndexClicked; }
			set
			{
				_TriggerExhibitIndexClicked = value;
				this.RaisePropertyChanged("TriggerExhibitIndexClicked", PropertyChanged);
			}
		}

		private bool _TriggerConstructionClicked;
		public bool TriggerConstructionClicked
		{
			get { return _TriggerConstructionClicked; }
			set
			{
				_TriggerConstructionClicked = value;
				this.RaisePropertyChanged("TriggerConstructionClicked", PropertyChanged);
			}
		}

		public void SetVisibility(bool isVisible)
		{
			TriggerVisibilityChanged = isVisible;
		}

		public void OnMapObjectClicked(string tapObjectType)
		{
			// The offset of one means index 0 maps to the second unlocked block; e.g. CurrentIndex
			// 2 picks element 3.
			int newIndex = SwipeController.CurrentIndex + 1;
			// Unlike the swipe range, Buffer blocks are kept here, so the two indexings count
			// different sets of blocks.
			var map = MapService.UserMapLayout.Where(x => x.IsUnlocked);
			// Indices past the last unlocked block are ignored and no trigger is raised.
			if (map.Count() > newIndex)
			{
				var block = map.ElementAt(newIndex);
				// Type strings other than Artifact and Decoration do nothing.
				switch (tapObjectType)
				{
					case "Artifact":
						TriggerExhibitIndexClicked = block.ExhibitIndex;
						break;
					case "Decoration":
						// The checks are ordered: a block holding both entrance_booth and fountain
						// reports entrance_booth, and construction is reported only when none of
						// the three decoration slots exists.
						if (block.MuseumBlock.MapSlotDictionary.ContainsKey("entrance_booth"))
						{
							TriggerDecorationClicked = "entrance_booth";
						}
						else if (block.MuseumBlock.MapSlotDictionary.ContainsKey("gift_shop"))
						{
							TriggerDecorationClicked = "gift_shop";
						}
						else if (block.MuseumBlock.MapSlotDictionary.ContainsKey("fountain"))
						{
							TriggerDecorationClicked = "fountain";
						}
						else if (block.IsConstruction)
						{
							TriggerConstructionClicked = true;
						}
						break;
				}
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
