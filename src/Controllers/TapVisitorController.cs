/*
 * Hands out random tap rewards attached to visitors on the map and pays them out when tapped. When
 * a visitor finishes an action, a cooldown and a chance roll decide whether to attach a reward.
 * The number of active rewards is capped by a share of the current visitor count. Each reward is a
 * TapContainer kept in MapVisitorDict under its visitor and announced through
 * TriggerSpawnTapEffect. It leaves the dictionary either when tapped, which grants the reward and
 * raises TriggerVisitorTapped, or when its visitor despawns, which raises TriggerDespawnTapEffect;
 * ActiveVisitorTapCount rises and falls alongside the dictionary.
 */
using Melsatra;
using Melsatra.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;
using LORVAFEN.Views;
using UnityEngine;

namespace LORVAFEN.Controllers
{
	public class TapVisitorController : Disposable, ITapVisitorController, INotifyPropertyChanged
	{
		public TapVisitorController(
			ITapVisitorService service, IUserDataService userDataService, IVisitorController visitorController,
			IMapActionController mapActionController, IPresentService presentService,
			ITranslationService translationService, IMuseumUpgradeController museumUpgradeController
		)
		{
			TapVisitorService = service;
			VisitorController = visitorController;
			MapActionController = mapActionController;
			UserDataService = userDataService;
			PresentService = presentService;
			TranslationService = translationService;
			MuseumUpgradeController = museumUpgradeController;
			// These three subscriptions feed the visitor-count, despawn and action-finished
			// handlers below, and all of them are released with the controller.
			AddDisposable(PropertyWeakSubscription.Subscribe(VisitorController, () => VisitorController.TotalVisitors, OnTotalVisitorChanged));
			AddDisposable(PropertyWeakSubscription.Subscribe(VisitorController, () => VisitorController.TriggerVisitorDespawned, OnVisitorDespawned));
			AddDisposable(PropertyWeakSubscription.Subscribe(MapActionController, () => MapActionController.TriggerVisitorActionFinished, OnVisitorActionCompleted));
		}

		private ITapVisitorService TapVisitorService { get; set; }

		private IUserDataService UserDataService { get; set; }

		private IVisitorController VisitorController { get; set; }

		private IMapActionController MapActionController { get; set; }

		private IPresentService PresentService { get; set; }

		private ITranslationService TranslationService { get; set; }

		private IMuseumUpgradeController MuseumUpgradeController { get; set; }

		public float ProcTime {
			get { return TapVisitorService.TapVisitorTimeT; }
		}

		public int MaxTappableVisitors {
			// The cast truncates toward zero: 45 visitors at 0.1 gives 4, and fewer than 10
			// visitors at that share gives 0, so no reward can be created.
			get { return (int)(CurrentVisitorCount * TapVisitorService.TapVisitorMaxTapPercent); }
		}

		/// <summary>
		/// Only OnTotalVisitorChanged updates this, so it stays 0 until the first TotalVisitors
		/// change arrives.
		/// </summary>
		public int CurrentVisitorCount { get; protected set; }

		public int ActiveVisitorTapCount { get; protected set; }

		public float LastProcTime { get; protected set; }

		public bool IsVisible { get; protected set; }

		/// <summary>
		/// Created on first access so callers never see null.
		/// </summary>
		private Dictionary<IMapVisitor, TapContainer> _MapVisitorDict;
		public Dictionary<IMapVisitor, TapContainer> MapVisitorDict
		{
			get {
				if (_MapVisitorDict == null)
				{
					_MapVisitorDict = new Dictionary<IMapVisitor, TapContainer> ();
				}
				return _MapVisitorDict;
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private IMapVisitor _triggerVisitorTapped;
		public IMapVisitor TriggerVisitorTapped
		{
			get { return _triggerVisitorTapped; }
			set
			{
				_triggerVisitorTapped = value;
				this.RaisePropertyChanged("TriggerVisitorTapped", PropertyChanged);
			}
		}

		private TapContainer _TriggerSpawnTapEffect;
		public TapContainer TriggerSpawnTapEffect
		{
			get { return _TriggerSpawnTapEffect; }
			set
			{
				_TriggerSpawnTapEffect = value;
				this.RaisePropertyChanged("TriggerSpawnTapEffect", PropertyChanged);
			}
		}

		private TapContainer _TriggerDespawnTapEffect;
		public TapContainer TriggerDespawnTapEffect
		{
			get { return _TriggerDespawnTapEffect; }
			set
			{
				_TriggerDespawnTapEffect = value;
				this.RaisePropertyChanged("TriggerDespawnTapEffect", PropertyChanged);
			}
		}

		public void OnVisitorActionCompleted()
		{
			var visitor = MapActionController.TriggerVisitorActionFinished;
			// Both conditions must hold: more than ProcTime seconds have passed since the last
			// proc, and then a roll lands at or below TapVisitorProcChance.
			if (Time.time - LastProcTime > ProcTime && Random.Range(0.0f, 1.0f) <= TapVisitorService.TapVisitorProcChance)
			{
				// The cooldown restarts even if the attempt below is refused because of a
				// duplicate visitor or the cap.
				LastProcTime = Time.time;
				AttemptCreateTapVisitorEffect(visitor);
			}
		}

		public void AttemptCreateTapVisitorEffect(IMapVisitor mapVisitor)
		{
			// A visitor carries at most one reward at a time.
			if (MapVisitorDict.ContainsKey(mapVisitor))
			{
				return;
			}
			if (ActiveVisitorTapCount >= MaxTappableVisitors)
			{
				return;
			}
			TapContainer tapContainer = GenerateTapReward();
			tapContainer.Target = mapVisitor;
			MapVisitorDict.Add(mapVisitor, tapContainer);
			TriggerSpawnTapEffect = tapContainer;
			ActiveVisitorTapCount++;
		}

		private TapContainer GenerateTapReward()
		{
			TapContainer result = new TapContainer();
			result.Type = TapContainer.TapType.TapVisitor;

			var pool = TapVisitorService.GetTapVisitorRewardPool();
			TapVisitorReward selectedReward = null;

			// Weighted pick: with weights 5, 3 and 2 the sum is 10, and a roll of 6.5 passes the
			// running totals 5 then 8, selecting the second reward.
			var sum = pool.Sum(x => x.Weight);
			var rand = Random.Range(0, sum);
			float weight = 0;
			foreach(var reward in pool)
			{
				weight += reward.Weight;
				if (rand <= weight)
				{
					selectedReward = reward;
					break;
				}
			}

			// If no reward was picked, the container falls back to a coin reward.
			if (selectedReward == null)
			{
				Debug.LogError(string.Format("TapVisitorReward was null"));
				result.RewardType = "Coin";
			}
			else
			{
				result.RewardType = selectedReward.RewardType;
			}

			switch (result.RewardType)
			{
				case "Gem":
				case "Cash":
					// For currencies the pool's reward value is used as-is.
					result.RewardValueMax = selectedReward.RewardValue;
					break;
				case "Present":
					Present selectedPresent = GenerateRewardPresent(selectedReward.Rarity);
					// For presents, RewardValueMax carries the present id, and GainTapReward casts
					// it back to look up the user's present.
					result.RewardValueMax = selectedPresent.PresentId;
					result.RewardPresentAmount = 1;
					result.Icon = selectedPresent.Icon;
					result.Message = TranslationService.GetTranslatedText("UI_TapVisitor_Present");
					break;
				case "Coin":
					result.RewardValueMax = GenerateRewardCoin();
					break;
				default:
					Debug.LogWarning(string.Format("TapVisitorReward type error! ID: {0}, Type: {1}", selectedReward.TapVisitorRewardId, selectedReward.RewardType));
					// Unknown reward types are paid out as coins.
					result.RewardValueMax = GenerateRewardCoin();
					break;
			}

			result.RewardMultiplier = 1m;
			// The click callback grants the reward and drops it from the dictionary, while the
			// finish callback moves buffered currency to the main balance.
			result.OnClickedCb = OnTapVisitorEffectClicked;
			result.FinishAnimationCb = OnGainCurrencyEffectFinished;

			return result;
		}

		private void OnGainCurrencyEffectFinished(TapContainer tapContainer)
		{
			switch (tapContainer.RewardType)
			{
				case "Coin":
				case "Gem":
				case "Cash":
					// Presents are not moved here, because GainTapReward adds them straight to the
					// user's present quantity instead of a buffer.
					UserDataService.MoveBufferToMain(Common.GetCurrencyByString(tapContainer.RewardType), tapContainer.RewardValueMax);
					break;
			}
		}

		private Present GenerateRewardPresent(int rarity)
		{
			var presentList = PresentService.GetPresentList();
			var filtered = presentList.Where(x => x.Rarity == rarity).ToList();
			if (filtered.Count == 0)
			{
				Debug.LogWarning(string.Format("TapVisitor present generate failed, rarity not found: {0}, defaulting to lowest rarity", rarity));
				// When no present has the requested rarity, the lowest existing rarity is used
				// instead.
				var lowestRarity = presentList.Min(x => x.Rarity);
				filtered = presentList.Where(x => x.Rarity == lowestRarity).ToList();
			}
			return filtered[UnityEngine.Random.Range(0, filtered.Count)];
		}

		private long GenerateRewardCoin()
		{
			long museumRevenue = MuseumUpgradeController.GetUserMuseumUpgrade(MuseumUpgradeType.VisitorTapUpgradeId).Amount;
			decimal mult = (decimal)UnityEngine.Random.Range(TapVisitorService.TapCoinRangeMin, TapVisitorService.TapCoinRangeMax);
			// Scales the upgrade amount by a random factor between the service's min and max, then
			// truncates; e.g. an amount of 200 with a factor of 1.5 gives 300.
			return (long)((decimal)museumRevenue * mult);
		}

		public void OnVisitorDespawned()
		{
			var visitor = VisitorController.TriggerVisitorDespawned;
			// Visitors without a reward are ignored; otherwise the view is told to remove the
			// effect, and the slot frees up under the cap.
			if (MapVisitorDict.ContainsKey(visitor))
			{
				TapContainer tap = MapVisitorDict[visitor];
				MapVisitorDict.Remove(visitor);
				TriggerDespawnTapEffect = tap;
				ActiveVisitorTapCount--;
			}
		}

		public void OnTotalVisitorChanged()
		{
			CurrentVisitorCount = VisitorController.TotalVisitors;
		}

		private void OnTapVisitorEffectClicked(TapContainer tapContainer)
		{
			GainTapReward(tapContainer.RewardType, tapContainer.RewardValueMax, tapContainer.RewardPresentAmount);
			var target = (IMapVisitor)tapContainer.Target;
			// The reward has already been granted above, so it is paid even when this cleanup
			// finds no entry.
			if (MapVisitorDict.ContainsKey(target))
			{
				MapVisitorDict.Remove(target);
				ActiveVisitorTapCount--;
			}
			else
			{
				Debug.LogError(string.Format("failed to remove tap visitor reference: {0}", target));
			}
			TriggerVisitorTapped = target;
		}

		private void GainTapReward(string rewardType, long rewardValue, int rewardPresentAmount)
		{
			switch (rewardType)
			{
				case "Coin":
				case "Gem":
				case "Cash":
					UserDataService.AddToBuffer(Common.GetCurrencyByString(rewardType), rewardValue);
					break;
				case "Present":
					var present = PresentService.GetUserPresent((int)rewardValue);
					// If the user has no record for that present id, nothing is granted.
					if (present != null)
					{
						present.Quantity += rewardPresentAmount;
						present.Save();
					}
					break;
			}
		}
	}
}
