/*
 * Shows one challenge as a window of page tabs, with the selected page's artifact targets, reward,
 * unlock state and a character dialogue. OnEnterView resolves the challenge from the
 * "challenge_id" parameter, picks the first unfinished page (or the last page) and renders it
 * through SetPageInfo, which in turn drives UpdateDialogue. Tab, claim and complete handlers share
 * UserChallenge, CurrentUserChallengePage and SelectedPageIndex. Init must run first, because it
 * fetches the controllers, caches the info panel's resting position and creates the target
 * containers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;

namespace LORVAFEN.Views
{
	public class ChallengeView : DefaultView
	{
		#region CONST
		/// <summary>
		/// Key in the OnEnterView parameter dictionary; its value must be a boxed int, since the
		/// unboxing cast throws for any other type.
		/// </summary>
		public const string ChallengeIdKey = "challenge_id";
		/// <summary>
		/// Number of target containers Init creates; SetPageInfo renders at most this many targets
		/// per page.
		/// </summary>
		const int MaxChallengeTargetCount = 3;
		#endregion

		#region Unity Inspector
		[SerializeField] public ChallengeTargetContainer ChallengeTargetContainerPrefab;
		[SerializeField] public Text TextTitle;
		[SerializeField] public ChallengeTab[] ChallengeTabArray;
		[SerializeField] public Image ImageRewardCoinIcon;
		[SerializeField] public Image ImageRewardGemIcon;
		[SerializeField] public Text TextRewardValue;
		[SerializeField] public Text TextRequirementValue;
		[SerializeField] public Text TextDescription;
		[SerializeField] public AvatarCell FinalRewardAvatarCell;
		[SerializeField] public DialogueBubble DialogueBubble;

		[SerializeField] public RectTransform InfoContainer;
		[SerializeField] public Image ImageDividerTop;
		[SerializeField] public Image ImageDividerBottom;
		[SerializeField] public Image ImageUnlockRequirementBg;
		[SerializeField] public Text TextUnlockRequirement;
		[SerializeField] public Image ImageLockedBg;
		[SerializeField] public Text TextLocked;
		[SerializeField] public Image ImageProgressBg;
		[SerializeField] public Image ImageClaimBg;
		[SerializeField] public Button BtnClaim;
		[SerializeField] public RectTransform FinalRewardContainer;
		[SerializeField] public UIButton BtnComplete;

		[SerializeField] public Transform WindowBg;
		[SerializeField] public Image ComingSoonWindowBg;

		[SerializeField] public Transform TargetArea;

		[SerializeField] public UIAnimationClip UIAnimation;

		public TitleContainer TextChallengeRewardContainer;
		#endregion

		#region property
		INotificationController NotificationController { get; set; }
		ITutorialController TutorialController { get; set; }
		IChallengeController ChallengeController { get; set; }
		IArtifactController ArtifactController { get; set; }
		ICaretakerController CaretakerController { get; set; }

		public IUserChallenge UserChallenge { get; protected set; }

		public IUserChallengePage CurrentUserChallengePage { get; protected set; }

		public int SelectedPageIndex { get; protected set; }

		/// <summary>
		/// Created lazily, so Init can fill it on first use.
		/// </summary>
		public List<ChallengeTargetContainer> ChallengeTargetContainerList
        {
			get
            {
				if (_challengeTargetContainerList == null)
					_challengeTargetContainerList = new List<ChallengeTargetContainer>();
				return _challengeTargetContainerList;
            }
        }

		/// <summary>
		/// Resting local position captured in Init; SetPageInfo offsets from it rather than from
		/// the current position, so repeated calls don't accumulate.
		/// </summary>
		Vector3 _infoContainerPosition;
		List<ChallengeTargetContainer> _challengeTargetContainerList;
		#endregion

		#region MVC
		public override void Init()
		{
			NotificationController = GameLogicController.Instance.NotificationController;
			TutorialController = GameLogicController.Instance.TutorialController;
			ChallengeController = GameLogicController.Instance.ChallengeController;
			DialogueBubble.Init(GameLogicController.Instance.CharacterController);
			ArtifactController = GameLogicController.Instance.ArtifactController;
			CaretakerController = GameLogicController.Instance.CaretakerController;
			_infoContainerPosition = InfoContainer.localPosition;
			FinalRewardAvatarCell.Init(ViewManager.GetIconAtlas(), TranslationService);
			// The count check means a second Init call adds no containers beyond
			// MaxChallengeTargetCount.
			for (int i = 0; i < MaxChallengeTargetCount; i++)
			{
				if (i >= ChallengeTargetContainerList.Count)
				{
					var container = Instantiate(ChallengeTargetContainerPrefab, TargetArea).GetComponent<ChallengeTargetContainer>();
					container.Init(ViewManager.GetIconAtlas(), TranslationService);
					ChallengeTargetContainerList.Add(container);
				}
			}
		}

		public override void OnEnterView(Dictionary<string, object> param = null)
		{
			base.OnEnterView(param);

			// Without a challenge id the view keeps whatever challenge it showed before and only
			// refreshes text and plays the animation.
			if (param != null && param.ContainsKey(ChallengeIdKey))
			{
				int challengeId = (int)param[ChallengeIdKey];
				if (UserChallenge != null && challengeId != UserChallenge.ChallengeId)
				{
					SelectedPageIndex = 0;
				}
				UserChallenge = ChallengeController.GetUserChallenge(challengeId);

				// An unknown id leaves UserChallenge null, which shows the coming-soon background
				// instead of the challenge window and dialogue.
				WindowBg.gameObject.SetActive(UserChallenge != null);
				DialogueBubble.gameObject.SetActive(UserChallenge != null);
				ComingSoonWindowBg.gameObject.SetActive(UserChallenge == null);

				if (UserChallenge != null)
				{
					// Only a caretaker final reward gets an avatar and description, with
					// FinalRewardValue used as the caretaker id in both icon and name keys.
					if (UserChallenge.FinalRewardType == "Caretaker")
                    {
						int caretakerId = (int)UserChallenge.FinalRewardValue;
						FinalRewardAvatarCell.gameObject.SetActive(true);
						FinalRewardAvatarCell.LoadIcon(true, string.Format("icon_caretaker_{0}", caretakerId));
						TextDescription.text = TranslationService.GetTranslatedText("UI_ChallengeFinalRewardDesc").Replace("[Name]", TranslationService.GetTranslatedText(string.Format("Character_{0}", caretakerId))).Replace("[NEW_LINE]", Environment.NewLine);
					}
					else
					{
						FinalRewardAvatarCell.gameObject.SetActive(false);
						TextDescription.text = "---";
					}

					// Selects the first unfinished page, or the last page when all are finished.
					// Example with three pages where only page 1 is finished: i=0 sets index 0 but
					// finds it finished; i=1 sets index 1, finds it unfinished and locks the
					// choice, so tab 1 is selected and tab 2 is not.
					bool isNonfinishedTabFound = false;
					for (int i = 0; i < ChallengeTabArray.Length; i++)
                    {
						if (i < UserChallenge.PageCount)
                        {
							int page = i + 1;
							var userChallengePage = ChallengeController.GetUserChallengePage(challengeId, page);
							ChallengeTabArray[i].SetData(page);
							ChallengeTabArray[i].SetFinished(userChallengePage.IsFinished);
							if (!isNonfinishedTabFound)
							{
								SelectedPageIndex = i;
							}

							if (!userChallengePage.IsFinished || i + 1 == UserChallenge.PageCount)
								isNonfinishedTabFound = true;

							if (isNonfinishedTabFound && SelectedPageIndex == i)
                            {
								CurrentUserChallengePage = userChallengePage;
								ChallengeTabArray[i].SetSelected(true);
							}
							else
								ChallengeTabArray[i].SetSelected(false);
						}
						else
							ChallengeTabArray[i].SetData(0);
					}

					SetPageInfo(SelectedPageIndex + 1);

					CheckUpdateCompleteButtonUI();

					ChallengeController.SetChallengeSeen(challengeId);
					NotificationController.OnView("Challenge", challengeId);
				}
			}

			UpdateTranslateText();
			// Uppercases whatever TextLocked holds once translations are refreshed, so it must
			// follow UpdateTranslateText.
			TextLocked.text = TextLocked.text.ToUpper();
			UIAnimation.PlayShowAnimation();
		}

		/// <summary>
		/// Takes a 1-based page number and requires UserChallenge to be set. A page is unlocked
		/// when the player owns at least its UnlockArtifactCount artifacts; locked pages hide every
		/// target and skip counting.
		/// </summary>
		public void SetPageInfo(int page)
		{
			CurrentUserChallengePage = ChallengeController.GetUserChallengePage(UserChallenge.ChallengeId, page);
			TextUnlockRequirement.text = TranslationService.GetTranslatedText("UI_ChallengeRequirementDesc").Replace("[Amount]", CurrentUserChallengePage.UnlockArtifactCount.ToString());

			bool isUnlocked = ArtifactController.GetUserOwnedArtifactCount() >= CurrentUserChallengePage.UnlockArtifactCount;
			// Unlocked pages raise the info panel by 35 units on y.
			InfoContainer.localPosition = isUnlocked ? _infoContainerPosition + new Vector3(0, 35) : _infoContainerPosition;

			ImageRewardCoinIcon.gameObject.SetActive(CurrentUserChallengePage.RewardType == "Coin");
			ImageRewardGemIcon.gameObject.SetActive(CurrentUserChallengePage.RewardType == "Gem");

			ImageDividerTop.gameObject.SetActive(isUnlocked);
			ImageDividerBottom.gameObject.SetActive(isUnlocked);
			ImageUnlockRequirementBg.gameObject.SetActive(!isUnlocked);
			ImageLockedBg.gameObject.SetActive(!isUnlocked);

			TextRewardValue.text = Converters.ShortenNumberText(CurrentUserChallengePage.RewardValue);

			// finishSequence records the Sequence of the first unowned artifact target in
			// container order, which feeds the dialogue tip. Example: owned, unowned (sequence 2),
			// unowned (sequence 3) gives currentFinishCount 1, finishSequence 2 and the text "1 /
			// 3".
			int finishSequence = 0;
			int targetCount = CurrentUserChallengePage.TargetCount;
			int currentFinishCount = 0;
			for (int i = 0; i < ChallengeTargetContainerList.Count; i++)
            {
				if (!isUnlocked)
				{
					ChallengeTargetContainerList[i].SetHiddenArtifact();
					continue;
				}

				var target = CurrentUserChallengePage.GetTarget(i);
				if (target != null)
				{
					ChallengeTargetContainerList[i].gameObject.SetActive(true);
					// Only "Artifact" targets are counted; other target types leave the container
					// as it was and add nothing to currentFinishCount.
					switch (target.TargetType)
                    {
						case "Artifact":
							int artifactId = (int)target.TargetValue;
							var userArtifact = ArtifactController.GetUserArtifact(artifactId);
							if (userArtifact != null)
							{
								bool isFinished = userArtifact.IsOwned;
								ChallengeTargetContainerList[i].SetArtifact(userArtifact, isFinished);
								if (isFinished)
								{
									currentFinishCount++;
								}
								else if (finishSequence == 0)
                                {
									finishSequence = target.Sequence;
                                }
							}
							else
								ChallengeTargetContainerList[i].SetHiddenArtifact();
							break;
					}

					TextRequirementValue.text = string.Format("<color=#ff4b4b>{0}</color> / {1}", currentFinishCount, targetCount);
				}
				else
					ChallengeTargetContainerList[i].gameObject.SetActive(false);

			}

			ImageProgressBg.gameObject.SetActive(isUnlocked && currentFinishCount < targetCount);
			ImageClaimBg.gameObject.SetActive(CurrentUserChallengePage.IsFinished || currentFinishCount == targetCount);
			// The claim button appears only when every counted target is owned and the page reward
			// has not been taken yet.
			BtnClaim.gameObject.SetActive(currentFinishCount == targetCount && !CurrentUserChallengePage.IsFinished);
			ImageClaimBg.gameObject.SetActive(CurrentUserChallengePage.IsFinished);

			// finishSequence 0 means no unowned artifact target was found, which selects the
			// page's general dialogue.
			UpdateDialogue(CurrentUserChallengePage.ChallengePageId, finishSequence, isUnlocked);

			NotificationController.OnView("Challenge", page);

			ChallengeController.SetChallengePageSeen(UserChallenge.ChallengeId, page);
		}
		
		/// <summary>
		/// The speaker is the caretaker from the final reward when there is one, otherwise the
		/// Wilfred character. The text comes from one of three translation keys: locked, per-target
		/// hint, or general page dialogue.
		/// </summary>
		public void UpdateDialogue(int challengePageId, int sequence, bool isUnlocked)
		{
			var characterId = Character.WilfredCharacterId;

			if(UserChallenge.FinalRewardType == "Caretaker")
            {
				characterId = (int)UserChallenge.FinalRewardValue;
			}

			DialogueBubble.LoadCharacter(characterId);

			if(!isUnlocked)
			{
				DialogueBubble.SetDialogue(TranslationService.GetTranslatedText(string.Format("ChallengeDialogue_{0}_Locked", challengePageId)), DialogueBubble.BubbleColor.White);
			}
			else if(sequence > 0)
            {
				// Reads the target at index sequence - 1, so sequence is treated as a 1-based
				// position.
				var target = CurrentUserChallengePage.GetTarget(sequence - 1);
				string text = null;
				// For non-artifact targets or an unknown artifact, text stays null and is passed
				// on as is.
				switch (target.TargetType)
				{
					case "Artifact":
						int artifactId = (int)target.TargetValue;
						var userArtifact = ArtifactController.GetUserArtifact(artifactId);
						if (userArtifact != null)
						{
							var name = TranslationService.GetTranslatedText(string.Format("Artifact_{0}", artifactId));
							var tip = TranslationService.GetTranslatedText(string.Format("ChallengeDialogueTip_{0}", userArtifact.Tip));
							text = TranslationService.GetTranslatedText(string.Format("ChallengeDialogue_{0}_{1}", challengePageId, sequence))
								.Replace("[Name]", name)
								.Replace("[Tip]", tip);
						}
						break;
				}
				DialogueBubble.SetDialogue(text, DialogueBubble.BubbleColor.White);
			}
			else
			{
				DialogueBubble.SetDialogue(TranslationService.GetTranslatedText(string.Format("ChallengeDialogue_{0}", challengePageId)), DialogueBubble.BubbleColor.White);
			}
		}

		/// <summary>
		/// Tab indices are 0-based, while pages are 1-based, hence tabIndex + 1. The old tab is
		/// deselected before SelectedPageIndex changes, because afterwards its index is lost.
		/// </summary>
		public void OnTabClicked(int tabIndex)
        {
			if (UserChallenge == null)
				return;

			if(tabIndex != SelectedPageIndex)
            {
				ChallengeTabArray[SelectedPageIndex].SetSelected(false);
				SelectedPageIndex = tabIndex;
            }
			ChallengeTabArray[SelectedPageIndex].SetSelected(true);
			SetPageInfo(tabIndex + 1);
			SoundManager.Play("LORVAFEN_SFX_GENERAL_OpenPanel", 0.0f);
        }

		public void OnClaimClicked()
        {
			if (UserChallenge == null)
				return;

			int challengeId = UserChallenge.ChallengeId;
			int page = CurrentUserChallengePage.Page;

			// The page must be unclaimed and the controller must allow completion; otherwise only
			// the sound plays.
			if (!CurrentUserChallengePage.IsFinished && ChallengeController.CanCompleteChallengePage(challengeId, page))
            {
				ChallengeController.CompleteChallengePage(challengeId, page);

				// The UI updates in the popup's callback, so the claimed state appears after the
				// reward popup rather than before.
				ViewManager.ShowGainItemPopup(TranslationService.GetTranslatedText("UI_GainItemPopup_Title"), CurrentUserChallengePage.RewardType, CurrentUserChallengePage.RewardValue, null, false, (index) =>
				{
					BtnClaim.gameObject.SetActive(false);
					ImageClaimBg.gameObject.SetActive(true);

					ChallengeTabArray[SelectedPageIndex].SetFinished(true);

					CheckUpdateCompleteButtonUI();

					NotificationController.OnView("Challenge", page);
				});
            }

			SoundManager.Play("LORVAFEN_SFX_GENERAL_OpenPanel", 0.0f);
		}

		/// <summary>
		/// Shows either the complete button or the final-reward preview, never both. Requires
		/// UserChallenge to be set.
		/// </summary>
		void CheckUpdateCompleteButtonUI()
        {
			bool canComplete = ChallengeController.CanCompleteChallenge(UserChallenge.ChallengeId);
			BtnComplete.gameObject.SetActive(canComplete);
			FinalRewardContainer.gameObject.SetActive(!canComplete);
		}

		public void OnCompleteClicked()
        {
			if (UserChallenge == null)
				return;

			int challengeId = UserChallenge.ChallengeId;
			if(ChallengeController.CanCompleteChallenge(challengeId))
            {
                // Notifies every page from 1 to PageCount before the challenge is completed.
                for(int i = 1; i <= UserChallenge.PageCount; ++i)
                {
					NotificationController.OnView("Challenge", i);
                }

				ChallengeController.CompleteChallenge(challengeId);
				ViewManager.GoToGameView();

				// FinalRewardValue is looked up as a caretaker id whatever the reward type. If a
				// caretaker is found, it is presented as a gacha result, and the challenge
				// notification fires from that popup's callback instead of directly.
				var caretaker = CaretakerController.GetUserCaretaker((int)UserChallenge.FinalRewardValue);

				if (caretaker != null)
				{
					GachaItem gachaItem = new GachaItem()
					{
						CaretakerId = caretaker.CaretakerId,
						Rarity = caretaker.Rarity,
					};

					ViewManager.GoToGachaResultPopup(gachaItem, (index) =>
					{
						NotificationController.OnView("Challenge", challengeId);
					});
				}
				else
					NotificationController.OnView("Challenge", challengeId);
			}

			SoundManager.Play("LORVAFEN_SFX_GENERAL_OpenPanel", 0.0f);
		}

		public override void Back()
		{
			base.Back();
			OnClose();
		}

		/// <summary>
		/// The character is unloaded and the game view opened only after the hide animation
		/// finishes.
		/// </summary>
		public void OnClose()
		{
			UIAnimation.PlayHideAnimation(() =>
			{
				DialogueBubble.UnloadCharacter();
				ViewManager.GoToGameView();
			}, true);
		}

		public override void UpdateTranslateText()
		{
			base.UpdateTranslateText();
			// The title and reward header are only set once a challenge has been resolved.
			if (UserChallenge != null)
            {
				TextTitle.text = TranslationService.GetTranslatedText(string.Format("Challenge_{0}", UserChallenge.ChallengeId));
				TextChallengeRewardContainer.SetText(TranslationService.GetTranslatedText("UI_ChallengeReward"));
			}
		}
		#endregion
	}
}
