/*
 * Runs the thief mechanic, which periodically takes a displayed artifact unless a guard caretaker
 * defends it. A countdown on NextThiefRemainTime runs only while IsCountDown is true. That flag
 * comes from the unlock request being "Finished" or from the end-tutorial flag. When the countdown
 * expires, AttemptSpawnThief picks a target artifact and a weighted thief, rolls the guard
 * defence, saves the thief record and publishes it through TriggerThiefStart. The retrieve
 * callbacks later flag the generated request and then reset the thief record, which frees it for
 * another theft.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Melsatra;
using UnityEngine;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;
using LORVAFEN.Windows;

namespace LORVAFEN.Controllers
{
	public class ThiefController : Disposable, IThiefController, INotifyPropertyChanged
	{
		public ThiefController(IThiefService thiefService, IArtifactService artifactService,
			IRequestService requestService, ICaretakerController caretakerController,
			IArtifactController artifactController, ICaretakerSkillController caretakerSkillController)
		{
			this.ThiefService = thiefService;
			this.ArtifactService = artifactService;
			this.RequestService = requestService;
			this.CaretakerController = caretakerController;
			this.ArtifactController = artifactController;
			this.CaretakerSkillController = caretakerSkillController;

			// The subscription is registered through AddDisposable so it is released with the
			// controller; InitCheckGuardSlots then seeds IsCountDown from the saved request state.
			AddDisposable(this.CaretakerController.Subscribe(x => x.TriggerEquipCaretaker, OnCaretakerEquipped));
			InitCheckGuardSlots();
		}

		#region Services

		private IThiefService ThiefService { get; set; }
		private IArtifactService ArtifactService { get; set; }
		private IRequestService RequestService { get; set; }
		
		#endregion
		
		#region Controllers

		private ICaretakerController CaretakerController { get; set; }
		private IArtifactController ArtifactController { get; set; }
		private ICaretakerSkillController CaretakerSkillController { get; set; }
		private ITutorialController TutorialController { get; set; }
		
		#endregion
		
		#region Properties

		public bool IsCountDown { get; protected set; }
		
		#endregion
		
		#region Triggers

		public event PropertyChangedEventHandler PropertyChanged;

		private IUserThief _triggerThiefStart;
		public IUserThief TriggerThiefStart
		{
			get
			{
				return _triggerThiefStart;
			}
			set
			{
				_triggerThiefStart = value;
				this.RaisePropertyChanged("TriggerThiefStart", PropertyChanged);
			}
		}

		private IUserThief _triggerRetrieveArtifact;
		public IUserThief TriggerRetrieveArtifact
		{
			get
			{
				return _triggerRetrieveArtifact;
			}
			set
			{
				_triggerRetrieveArtifact = value;
				this.RaisePropertyChanged("TriggerRetrieveArtifact", PropertyChanged);
			}
		}
		
		#endregion

		/// <summary>
		/// IsCountDown becomes true only when the unlock request exists and its State is
		/// "Finished"; a missing request leaves it false. OnTutorialChanged can also turn it on
		/// independently.
		/// </summary>
		public void InitCheckGuardSlots()
		{
			IsCountDown = false;
			UserRequest unlockRequest = RequestService.GetUserRequest(RequestService.UnlockThiefRequestId);
			if (unlockRequest != null)
			{
				IsCountDown = unlockRequest.State == "Finished";
			}
		}
		
		#region World Functions

		/// <summary>
		/// Example: 0.3 s remaining and a 0.5 s tick gives -0.2, so a new interval between
		/// StealMinInterval and StealMaxInterval is drawn before the attempt. Even an attempt that
		/// returns early still waits a full new interval.
		/// </summary>
		public void ProgressTime(float deltaTime)
		{
			if (IsCountDown)
			{
				ThiefService.NextThiefRemainTime -= deltaTime;
				if (ThiefService.NextThiefRemainTime < 0)
				{
					ThiefService.NextThiefRemainTime = UnityEngine.Random.Range(ThiefService.StealMinInterval, ThiefService.StealMaxInterval);
					AttemptSpawnThief();
				}
			}
		}

		/// <summary>
		/// Offline time only lowers the timer and is not gated by IsCountDown; the value may go
		/// negative. The spawn then happens on the next ProgressTime tick while counting down. Zero
		/// or negative differences are ignored.
		/// </summary>
		public void ProcessOfflineTime(float timeDiffInSec)
		{
			if (timeDiffInSec > 0f)
			{
				ThiefService.NextThiefRemainTime -= timeDiffInSec;
			}
		}
		
		#endregion

		/// <summary>
		/// This re-checks the unlock state first. If a thief start is pending and its animation has
		/// not played, equipping a caretaker whose Type1 or Type2 is "Guard" re-raises
		/// TriggerThiefStart with the unchanged value, so that observers run again.
		/// </summary>
		private void OnCaretakerEquipped()
		{
			if (!IsCountDown)
			{
				InitCheckGuardSlots();
			}
			
			if (IsCountDown && TriggerThiefStart != null && !TriggerThiefStart.IsPlayedAnimation)
			{
				IUserCaretaker caretaker = this.CaretakerController.TriggerEquipCaretaker;
				if (caretaker != null)
				{
					if (caretaker.Type1 == "Guard" || caretaker.Type2 == "Guard")
					{
						// Will take care of spawning thief through this observer
						this.RaisePropertyChanged("TriggerThiefStart", PropertyChanged);
					}
				}
			}
		}
		
		
		public void SetTutorialController(ITutorialController tutorialController)
		{
			this.TutorialController = tutorialController;
			AddDisposable(this.TutorialController.Subscribe(x => x.TriggerTutorialChanged, OnTutorialChanged));
		}

		private void OnTutorialChanged()
		{
			if (TutorialController.IsTutorialFinished(TutorialFlag.EndTutorial))
			{
				IsCountDown = true;
			}
		}

		#region Thief Functions

		/// <summary>
		/// Only an undefended thief still holding an artifact blocks a new theft. A defended thief
		/// with ArtifactId set does not block one.
		/// </summary>
		public void AttemptSpawnThief()
		{
			List<UserThief> userThieves = ThiefService.GetUserThiefList();

			// can't have multiple thief at same time 
			if (userThieves.Any(x => x.ArtifactId > 0 && !x.IsDefendSuccess))
			{
				return;
			}

			// Candidates are placed artifacts (ArtifactId > 0) that have no RequestId and are
			// single-piece.
			List<UserMapArtifact> validMapArtifacts = ArtifactService.GetUserMapArtifactList()
				.Where(x => x.ArtifactId > 0 && x.UserArtifact.Artifact.RequestId == 0 && !x.UserArtifact.Artifact.IsMultiplePiece)
				.ToList();

			if (validMapArtifacts.Count == 0)
			{
				return;
			}

			UserMapArtifact targetArtifact = validMapArtifacts.ElementAt(UnityEngine.Random.Range(0, validMapArtifacts.Count()));

			List<IWeightedItem> availableThieves = new List<IWeightedItem>();
			foreach (UserThief item in userThieves)
			{
				// A thief is eligible only once the player owns at least UnlockArtifactCount
				// artifacts. For example, a requirement of 5 with 4 owned skips it. A thief whose
				// character the player already owns as a caretaker is also skipped.
				if (item.Thief.UnlockArtifactCount > ArtifactController.GetUserOwnedArtifactCount())
				{
					continue;
				}

				if (CaretakerController.IsCaretakerOwned(item.CharacterId))
				{
					continue;
				}

				availableThieves.Add(item);
			}
			
			if (availableThieves.Count == 0)
			{
				UnityEngine.Debug.LogError("No thief available");
				return;
			}
			
			UserThief stolenThief = (UserThief)WeightController.PickWeightedItem(availableThieves);

			// The guard chance comes from the first GuardArtifactId skill on the caretaker in the
			// target slot. With no caretaker, the defence always fails.
			float guardChance = 0f;
			bool isDefendSuccess = false;
			UserCaretaker equippedCaretaker = targetArtifact.UserCaretaker;
			bool hasSkill = false;
			if (equippedCaretaker != null)
			{
				foreach (int skillId in equippedCaretaker.CaretakerSkillList)
				{
					IUserCaretakerSkill skill = CaretakerSkillController.GetUserCaretakerSkill(skillId);
					if (skill.SkillType == CaretakerSkillType.GuardArtifactId)
					{
						guardChance = skill.SkillValue;
						hasSkill = true;
						break;
					}
				}
				
				// Check if guard skill is from gacha 
				if (equippedCaretaker.HasNewGachaBonus)
				{
					// The gacha bonus flag is consumed and saved, and defence is then guaranteed
					// exactly when the guard skill exists.
					equippedCaretaker.HasNewGachaBonus = false;
					equippedCaretaker.Save();
					isDefendSuccess = hasSkill;
				}
				else
				{
					// Example: SkillValue 0.25 succeeds when the roll in 0..1 is at most 0.25.
					isDefendSuccess = UnityEngine.Random.Range(0f, 1f) <= guardChance;
				}
			}
			
			if (stolenThief != null)
			{
				stolenThief.ArtifactId = targetArtifact.ArtifactId;
				// The caretaker is recorded as defender only when it has the guard skill.
				stolenThief.DefendGuardId = hasSkill ? equippedCaretaker.CaretakerId : 0;
				stolenThief.IsDefendSuccess = isDefendSuccess;
				stolenThief.IsPlayedAnimation = false;
				stolenThief.Save();

				// TriggerThiefStart is published after every theft field is assigned and saved.
				TriggerThiefStart = stolenThief;

				if (!isDefendSuccess)
				{
					// An undefended theft removes the artifact from its slot; a defended one
					// leaves it in place.
					ArtifactController.UnsetArtifact(targetArtifact.ArtifactId);
				}
			}
			else
			{
				UnityEngine.Debug.Log("thief spawn failed");
			}
		}

		public void MarkThiefAnimationSeen(int characterId)
		{
			// The thief is looked up by character id; an unknown id is ignored.
			UserThief thief = ThiefService.GetUserThief(characterId);
			if (thief != null)
			{
				thief.IsPlayedAnimation = true;
				thief.Save();
			}
		}

		/// <summary>
		/// Called from RequestController when request to retrieve artifact is ready
		/// </summary>
		public void OnRetrieveArtifactRequestGenerated(int artifactId)
		{
			// This acts only when the artifact belongs to the currently published thief start. The
			// flag is then set on the thief record found by ArtifactId.
			if (TriggerThiefStart != null && TriggerThiefStart.ArtifactId == artifactId)
			{
				UserThief stolenThief = ThiefService.GetUserThiefList().Where(x => x.ArtifactId == artifactId).FirstOrDefault();
				if (stolenThief != null)
				{
					stolenThief.IsRequestGenerated = true;
					stolenThief.Save();
				}
			}
		}
		
		// Called when artifact is given back by player via crafting
		public void OnRetrieveArtifactSuccess(int artifactId)
		{
			// To reset the data if triggered directly thru ThiefObserver since we
			// might not know if PlayerInfo is in a state to display close windows
			if (TriggerThiefStart != null && TriggerThiefStart.ArtifactId == artifactId)
			{
				// Writing the backing field directly clears the pending start without raising
				// PropertyChanged.
				_triggerThiefStart = null;
			}
			
			UserThief stolenThief = ThiefService.GetUserThiefList().Where(x => x.ArtifactId == artifactId).FirstOrDefault();
			if (stolenThief != null)
			{
				// Clearing every theft field makes this thief eligible again, stops it blocking
				// new spawns, and makes IsArtifactStolen false for the artifact.
				stolenThief.ArtifactId = 0;
				stolenThief.DefendGuardId = 0;
				stolenThief.IsPlayedAnimation = false;
				stolenThief.IsDefendSuccess = false;
				stolenThief.IsRequestGenerated = false;
				stolenThief.Save();
			}
			else
			{
				UnityEngine.Debug.LogError("Error, retrieved artifact but data not found in thieves");
			}
		}

		public List<IMuseumBlock> CreateThiefCutsceneMap()
		{
			return ThiefService.CreateThiefCutsceneLayout();
		}

		public void SetThiefCooldownTime(float remainTime)
		{
			// Negative values are ignored, so the current cooldown is kept.
			if (remainTime >= 0f)
			{
				ThiefService.NextThiefRemainTime = remainTime;
			}
		}

		public List<IUserThief> GetUserThiefList()
		{
			// The result is a new list of interface references to the service's thief records.
			return ThiefService.GetUserThiefList().Cast<IUserThief>().ToList();
		}

		public bool IsArtifactStolen(int artifactId)
		{
			// This is true for any thief referencing the artifact, including one whose theft was
			// defended.
			return ThiefService.GetUserThiefList().Any(x => x.ArtifactId == artifactId);
		}
		#endregion
	}
}
