/*
 * Shows a scrollable list of invite-reward cells, one per reward id from the invite controller,
 * with a progress bar and a count of accepted invites capped at the number of rewards. Init builds
 * the cells and indexes the milestone cells by invite number. ShowPopup and each later refresh go
 * through UpdateUI, which reads the accepted count from the Facebook manager and each reward's
 * state from the invite controller. Clicking an unclaimed cell claims it, then opens a
 * gacha-result or gain-item popup whose close callback refreshes the view again. Taps are ignored
 * while the show or hide animation is playing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
	public class FacebookInvitePopup : Popup
	{
		public const string BlockParamKey = "block";
		const int MinBuffBarWidth = 0;
		/// <summary>
		/// Width of the progress bar when every reward is reached; UpdateUI scales the bar linearly
		/// from zero up to this value.
		/// </summary>
		const int MaxBuffBarWidth = 457;

		public FacebookInviteRewardCell RewardCellPrefab;
		public TitleContainer TitleContainer;
		public Transform Content;
		public Text TextStatus;
		public SkillPointContainer BuffBarContainer;
		public FacebookInviteMilestoneCell[] MilestoneCellArray;
		public LORVAFENScrollRect ScrollRect;
		public UIAnimationClip UIAnimation;

		public List<FacebookInviteRewardCell> RewardCellArray { get; set;}

		/// <summary>
		/// Marks when the remote invite check last ran, so that ShowPopup repeats the check only
		/// after more than 300 seconds have passed.
		/// </summary>
		float _lastUpdateTime = 0f;
		RectTransform _buffBarRectTransform;

		ITutorialController TutorialController { get;  set;}
		IIapController IapController { get;  set;}
		IFacebookManager FacebookManager { get;  set;}
		IFacebookInviteController FacebookInviteController { get;  set;}
		ICaretakerController CaretakerController { get;  set;}

		Dictionary<int, FacebookInviteMilestoneCell> _MilestoneDict;
		/// <summary>
		/// Creates an empty dictionary on first read, so UpdateUI can query it even before Init
		/// assigns the real one.
		/// </summary>
		Dictionary<int, FacebookInviteMilestoneCell> MilestoneDict {
			get {
				if(_MilestoneDict == null) {
					_MilestoneDict = new Dictionary<int, FacebookInviteMilestoneCell>();
				}

				return _MilestoneDict;
			}
			set {
				_MilestoneDict = value;
			}
		}

		/// <summary>
		/// Must run before ShowPopup. It resolves the controllers and creates one reward cell per
		/// reward id, so the number of cells is fixed here and UpdateUI only refreshes their data.
		/// </summary>
		public override void Init () {
			TutorialController = GameLogicController.Instance.TutorialController;
			IapController = GameLogicController.Instance.IapController;
			FacebookManager = GameLogicController.Instance.FacebookManager;
			FacebookInviteController = GameLogicController.Instance.FacebookInviteController;
			CaretakerController = GameLogicController.Instance.CaretakerController;

			RewardCellArray = new List<FacebookInviteRewardCell>();
			_buffBarRectTransform = BuffBarContainer.GetComponent<RectTransform>();


			var facebookInviteRewardIdList = FacebookInviteController.GetFacebookInviteRewardIdList();
			for(int i = 0; i < facebookInviteRewardIdList.Count; i++) {
				RewardCellArray.Add(UnityEngine.Object.Instantiate(RewardCellPrefab, Content));
				RewardCellArray[i].Init(GameLogicController.Instance.CharacterController, OnElementClicked);
			}

			// ToDictionary throws if two milestone cells share an InviteNumber, so each milestone
			// cell in the array needs a distinct invite count.
			MilestoneDict = MilestoneCellArray.ToDictionary(x => x.InviteNumber);
		}


		/// <summary>
		/// Refreshes straight away from the data already held, then, when enough time has passed,
		/// asks the Facebook manager for newly accepted invites and refreshes again in its
		/// callback.
		/// </summary>
		public override void ShowPopup (Dictionary<string, object> param = null) {
			UpdateTranslateText();
			ScrollRect.SetScrollToTop ();

			UpdateUI();

			if (Time.time - _lastUpdateTime > 300f) {
				_lastUpdateTime = Time.realtimeSinceStartup;
				FacebookManager.CheckInviteSuccess (() => {
					UpdateUI();
					UpdateTranslateText();
				});

			}

			UIAnimation.PlayShowAnimation (null, null);
		}

		/// <summary>
		/// maxValue is the accepted-invite count clamped to the number of rewards; with 12 accepted
		/// and 10 rewards the status reads "10 / 10" and the bar is full.
		/// </summary>
		private void UpdateUI() {
			var facebookInviteRewardIdList = FacebookInviteController.GetFacebookInviteRewardIdList();
			int maxValue = FacebookManager.AcceptedInviteCount;

			if(maxValue > facebookInviteRewardIdList.Count) {
				maxValue = facebookInviteRewardIdList.Count;
			}

			for(int i = 0; i < RewardCellArray.Count; i++) {
				if(i < facebookInviteRewardIdList.Count) {
					var userFacebookInviteReward = FacebookInviteController.GetUserFacebookInviteReward(facebookInviteRewardIdList[i]);
					RewardCellArray[i].SetData(userFacebookInviteReward, maxValue);

					// A milestone cell updates its claimed state only when a reward's InviteAmount
					// matches that cell's invite number; other rewards leave the milestones
					// untouched.
					if(MilestoneDict.ContainsKey(userFacebookInviteReward.InviteAmount)) {
						MilestoneDict[userFacebookInviteReward.InviteAmount].UpdateState(userFacebookInviteReward.IsClaimed);
					}


				}
			}

			// Example: progress 3 over 10 cells gives a ratio of 0.3 and a width of 137.1; at zero
			// progress the width is 0 and the bar is hidden.
			var ratio = (maxValue / (float)RewardCellArray.Count);
			var width = ratio * MaxBuffBarWidth;
			_buffBarRectTransform.SetWidth(width);
			_buffBarRectTransform.gameObject.SetActive(width > 0);

			TextStatus.text = string.Format("{0} / {1}", maxValue, facebookInviteRewardIdList.Count);
		}

		/// <summary>
		/// Logs in first when needed and sends the invite only after a successful login; a failed
		/// login does nothing further.
		/// </summary>
		public void OnInviteFriendClicked() {
			if (UIAnimation.IsPlaying) {
				return;
			}

			if (FacebookManager.IsLoggedIn) {
				InviteFriend ();
			} else {
				FacebookManager.Login ((bool success) => {
					if (success) {
						InviteFriend ();
					}
				});
			}
		}

		void InviteFriend() {
			FacebookManager.InviteFriend (TranslationService.GetTranslatedText ("UI_FacebookInvite_Title"), TranslationService.GetTranslatedText ("UI_FacebookInvite_Title"), (bool success) => {
			});
		}

		/// <summary>
		/// Null or already-claimed cells are ignored. The reward is claimed before any popup opens.
		/// A caretaker reward treats RewardValue as a caretaker id and builds a GachaItem for the
		/// gacha result popup; any other type opens the generic gain-item popup. Both close
		/// callbacks rerun UpdateUI so the cell shows as claimed.
		/// </summary>
		public void OnElementClicked(FacebookInviteRewardCell element) {
			if (UIAnimation.IsPlaying) {
				return;
			}

			if (element != null && element.Data != null) {
				if (!element.Data.IsClaimed) {
					FacebookInviteController.ClaimInviteReward(element.Data.FacebookInviteRewardId);
					switch (element.Data.RewardType) {
						case "Caretaker":
						var userCaretaker = CaretakerController.GetUserCaretaker((int)element.Data.RewardValue);
						var gachaItem = new GachaItem {
							CaretakerId = userCaretaker.CaretakerId,
							Rarity = userCaretaker.Rarity
						};

						ViewManager.GoToGachaResultPopup (gachaItem, (Popup.CallBackIndex index) => {
							UpdateUI();
						});
						break;
						default:
						ViewManager.ShowGainItemPopup(TranslationService.GetTranslatedText ("UI_FacebookInvite_Title"), element.Data.RewardType, element.Data.RewardValue, null, false, (Popup.CallBackIndex index) => {
							UpdateUI();
						});
						break;
					}
				}
			}
		}

		public void OnCrossButtonClicked() {
			if (UIAnimation.IsPlaying) {
				return;
			}

			UIAnimation.PlayHideAnimation (() => {
				ClosePopup (CallBackIndex.None);
			}, true);
		}

		/// <summary>
		/// Goes through the same close path as the cross button, so it is ignored while an
		/// animation is playing.
		/// </summary>
		public override void Back () {
			base.Back ();
			OnCrossButtonClicked ();
		}

		public override void UpdateTranslateText () {
			base.UpdateTranslateText ();
			TitleContainer.SetText (TranslationService.GetTranslatedText ("UI_FacebookInvite_Title"));
		}
	}
}
