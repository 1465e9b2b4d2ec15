/*
 * Tracks which map block the swipe view is showing and signals the view through property-change
 * notifications rather than direct calls. Swipes step CurrentIndex one block at a time within
 * SwipableBlockCount. That count is recomputed from the map layout whenever the museum-upgrade
 * trigger changes. SetBlock and PlayPanAnimation instead write the index field directly and
 * publish a PanAnimationParam for the view to animate.
 */
using System;
using Melsatra;
using Melsatra.Data;
using System.ComponentModel;
using System.Linq;
using LORVAFEN.Models;
using LORVAFEN.Service;

namespace LORVAFEN.Controllers
{
	public class SwipeController : Disposable, ISwipeController, INotifyPropertyChanged
	{
		public SwipeController(IMapService mapService, IMuseumUpgradeController museumUpgradeController)
		{
			MapService = mapService;
			MuseumUpgradeController = museumUpgradeController;
			// Every change of TriggerMuseumUpgraded refreshes the range, whatever the upgrade id,
			// and the weak subscription is disposed along with this controller.
			AddDisposable(PropertyWeakSubscription.Subscribe(MuseumUpgradeController, () => MuseumUpgradeController.TriggerMuseumUpgraded, UpdateSwipableRange));
		}

		private IMapService MapService { get; set; }

		private IMuseumUpgradeController MuseumUpgradeController { get; set; }

		/// <summary>
		/// Stays 0 until UpdateSwipableRange first runs, so every swipe is rejected before then.
		/// </summary>
		public int SwipableBlockCount { get; set; }

		public bool CanSwipe { get; set; }

		private int _currentIndex;
		public int CurrentIndex
		{
			get { return _currentIndex; }
			set
			{
				_currentIndex = value;
				this.RaisePropertyChanged("CurrentIndex", PropertyChanged);
			}
		}

		private bool _triggerResetDrag;
		public bool TriggerResetDrag
		{
			get { return _triggerResetDrag; }
			set
			{
				_triggerResetDrag = value;
				this.RaisePropertyChanged("TriggerResetDrag", PropertyChanged);
			}
		}

		private PanAnimationParam _triggerPanAnimation;
		public PanAnimationParam TriggerPanAnimation
		{
			get { return _triggerPanAnimation; }
			set
			{
				_triggerPanAnimation = value;
				this.RaisePropertyChanged("TriggerPanAnimation", PropertyChanged);
			}
		}

        public struct PanAnimationParam
        {
            public int TargetBlock { get; set; }
            public float Duration { get; set; }
            public Action Callback { get; set; }
            public bool IsDecelerate { get; set; }
        }

		public void OnSwipeDetected(float direction)
		{
			// A negative direction moves forward and any other value moves back; e.g. index 2 with
			// direction -1 gives 3, which is applied only if SwipableBlockCount is at least 4.
			var newIndex = direction < 0 ? CurrentIndex + 1 : CurrentIndex - 1;
			if (newIndex >= 0 && newIndex < SwipableBlockCount)
			{
				CurrentIndex = newIndex;
			}
		}

		public void SetBlock(int block)
		{
			// Writes the field, not the property, so no CurrentIndex notification is raised; the
			// view learns the new block through the zero-duration pan instead.
			_currentIndex = block;
			TriggerPanAnimation = new PanAnimationParam { TargetBlock = block, Duration = 0.0f };
		}

		public void ResetDrag()
		{
			TriggerResetDrag = true;
		}

		public void PlayPanAnimation(int block, float duration, Action cb, bool isDecelerate = false)
		{
			_currentIndex = block;
            TriggerPanAnimation = new PanAnimationParam { TargetBlock = block, Duration = duration, Callback = cb, IsDecelerate = isDecelerate };
		}

		public void OnMuseumUpgraded()
		{
			int museumUpgradeId = MuseumUpgradeController.TriggerMuseumUpgraded;
			switch (museumUpgradeId)
			{
				// Only upgrade id 1 refreshes the range here; every other id is ignored.
				case 1:
					UpdateSwipableRange();
					break;
				default:
					break;
			}
		}

		public void UpdateSwipableRange()
		{
			// Buffer blocks and locked blocks are left out of the count.
			SwipableBlockCount = MapService.UserMapLayout.Count(
				x => x.Type != MuseumBlockType.Buffer && x.IsUnlocked
			);
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
