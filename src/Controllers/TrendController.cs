/*
 * Rotates the map's current trend among four categories on a random timer and marks exhibit blocks
 * whose artifact matches it. ProgressTime counts down TrendRemainTime and saves the trend every
 * SaveInterval seconds. When the time runs out, ChangeTrend picks a different trend and a new
 * duration, saves, raises TriggerTrendChanged and refreshes the effect on every exhibit block. A
 * placement change on one exhibit refreshes only that block.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Melsatra;
using UnityEngine;
using LORVAFEN;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.Windows;

namespace LORVAFEN.Controllers
{
	public class TrendController : Disposable, ITrendController, INotifyPropertyChanged
	{
		/// <summary>
		/// The candidate trends that ChangeTrend picks from.
		/// </summary>
		private readonly string[] TrendArray;
		/// <summary>
		/// Seconds between periodic saves of the running trend timer.
		/// </summary>
		private const float SaveInterval = 10f;
		
		public TrendController(ITrendService trendService, IMapService mapService, IArtifactService artifactService, IArtifactController artifactController)
		{
			this.TrendArray = new []
			{
				"Fantasy",
				"Art",
				"Historical",
				"Science"
			};

			this.TrendService = trendService;
			this.MapService = mapService;
			this.ArtifactService = artifactService;
			this.ArtifactController = artifactController;

			AddDisposable(this.ArtifactController.Subscribe(x => x.TriggerMapArtifactChanged, OnMapArtifactChanged));
			
			_isInit = true;
			// The save clock starts at construction time.
			_lastSaveTime = Time.time;
		}

		#region Services

		private ITrendService TrendService { get; set; }
		private IMapService MapService { get; set; }
		private IArtifactService ArtifactService { get; set; }

		#endregion

		#region Controllers

		private IArtifactController ArtifactController { get; set; }

		#endregion

		#region Properties
		
		public bool TriggerTrendChanged
		{
			get
			{
				return _TriggerTrendChanged;
			}
			set
			{
				_TriggerTrendChanged = value;
				this.RaisePropertyChanged(nameof(TriggerTrendChanged), PropertyChanged);
			}
		}
		
		public string CurrentTrend
		{
			get
			{
				return TrendService.CurrentMapTrend.CurrentTrend;
			}
		}

		public float TrendRemainTime
		{
			get
			{
				return TrendService.CurrentMapTrend.TrendRemainTime;
			}
		}
		
		#endregion
		
		#region Triggers
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		private bool _TriggerTrendChanged;
		private bool _isInit;
		private float _lastSaveTime;

		#endregion

		#region World Functions
		
		// compensate when idle (close the app)
		public void ProcessOfflineTime(float timeDiffInSec)
		{
			// Offline time may push the remaining time to zero or below; the change itself happens
			// on the next ProgressTime tick.
			TrendService.CurrentMapTrend.TrendRemainTime -= timeDiffInSec;
		}
		
		public void ProgressTime(float deltaTime)
		{
			if (!_isInit)
			{
				return;
			}

			TrendService.CurrentMapTrend.TrendRemainTime -= deltaTime;
			if (TrendService.CurrentMapTrend.TrendRemainTime <= 0)
			{
				ChangeTrend();
			}
			else
			{
				if ((Time.time - _lastSaveTime) >= SaveInterval)
				{
					// Advancing by the interval keeps saves on a fixed 10 s grid. Example: last
					// save at 0 and Time.time 10.3 triggers a save and sets the last save to 10,
					// so the next save is due at 20.
					_lastSaveTime += SaveInterval;
					TrendService.CurrentMapTrend.Save();
				}
			}
		}

		#endregion
		
		public void ChangeTrend()
		{
			List<string> tempTrends = TrendArray.ToList();
			// Removing the current trend makes the new pick differ from it. Example: if "Art" is
			// current, the pick is among Fantasy, Historical and Science. A current value not in
			// the array leaves all four candidates.
			tempTrends.Remove(TrendService.CurrentMapTrend.CurrentTrend);
			int randomIndex = UnityEngine.Random.Range(0, tempTrends.Count);
			TrendService.CurrentMapTrend.CurrentTrend = tempTrends[randomIndex];
			TrendService.CurrentMapTrend.TrendRemainTime = UnityEngine.Random.Range(TrendService.TrendMinTime, TrendService.TrendMaxTime);
			TrendService.CurrentMapTrend.Save();

			TriggerTrendChanged = true;
			
			CheckLoadTrendEffects();
		}

		public bool IsTrendMatch(IUserArtifact ua)
		{
			if (ua != null)
			{
				// A Trend1 of "All" matches every trend.
				return ua.Trend1 == TrendService.CurrentMapTrend.CurrentTrend ||
					   ua.Trend2 == TrendService.CurrentMapTrend.CurrentTrend ||
					   ua.Trend1 == "All";
			}

			Debug.LogError("IsTrendMatch userArtifact parameter was null");
			return false;
		}
		
		// trigger function
		public void OnMapArtifactChanged()
		{
			IUserMapArtifact userMapArtifact = ArtifactController.TriggerMapArtifactChanged;
			if (MapService.UserMapLayout != null)
			{
				// The block is found by the ExhibitIndex of the artifact published on the trigger.
				// Its trend effect is re-evaluated before HasArtifact is updated from ArtifactId.
				UserMuseumBlock block = MapService.UserMapLayout.FirstOrDefault(x => x.ExhibitIndex == userMapArtifact.ExhibitIndex);
				if (block != null)
				{
					CheckTrend(block);
					block.HasArtifact = userMapArtifact.ArtifactId > 0;
				}
				else
				{
					Debug.LogError("block was null");
				}
			}
		}
		
		public void CheckLoadTrendEffects()
		{
			foreach (UserMuseumBlock block in MapService.UserMapLayout)
			{
				// Blocks with an ExhibitIndex of 0 or less are skipped as non-exhibit blocks.
				if (block.ExhibitIndex > 0)
				{
					CheckTrend(block);
				}
			}
		}
		
		private void CheckTrend(UserMuseumBlock block)
		{
			// The block effect is set to the current trend name on a match and cleared otherwise,
			// including when the slot has no artifact.
			UserMapArtifact mapArtifact = ArtifactService.GetUserMapArtifact(block.ExhibitIndex);
			if (mapArtifact.UserArtifact != null)
			{
				if (IsTrendMatch(mapArtifact.UserArtifact))
				{
					block.TriggerTrendEffect = CurrentTrend;
				}
				else
				{
					block.TriggerTrendEffect = null;
				}
			}
			else
			{
				block.TriggerTrendEffect = null;
			}
		}

		public void StopTrendEffects()
		{
			foreach (UserMuseumBlock block in MapService.UserMapLayout)
			{
				// Clears the trend effect on every block that has one.
				if (block.TriggerTrendEffect != null)
				{
					block.TriggerTrendEffect = null;
				}
			}
		}
	}
}
