/*
 * Shows the caretaker won from a single gacha pull. ShowPopup reads an IGachaItem from the
 * parameter dictionary and looks up the matching user caretaker. It then fills in the character,
 * job icons, rarity stars, title and first skill. The looked-up caretaker is kept in UserCaretaker
 * so the skill toggles can later switch the displayed skill. Init must run first, because it
 * caches the controllers that ShowPopup and OnSkillToggleClicked call. Closing waits for any
 * running UI animation, then unloads the character and closes once the hide animation ends.
 */
using System.Collections.Generic;
using DG.Tweening;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
	public class GachaResultPopup : Popup
	{
		/// <summary>
		/// Parameter key under which the caller passes the IGachaItem to ShowPopup.
		/// </summary>
		public const string GachaItemObjectKey = "GachaItem";

		public Text TextTitle;
		public JobIcon JobIcon1;
		public JobIcon JobIconDouble1;
		public JobIcon JobIconDouble2;
		public Image ImageGachaGlow1;
		public Image ImageGachaGlow2;
		/// <summary>
		/// Star slots shown for even rarities. Hiding works in pairs from both ends, so a length
		/// whose difference from the rarity is odd leaves one extra star visible.
		/// </summary>
		public GachaStar[] GachaStarEvenArray;
		public GachaStar[] GachaStarOddArray;
		public Transform EvenStarContainer;
		public Transform OddStarContainer;
		public CharacterContainer CharacterContainer;
		public Image ImageSkillIcon;
		public Text TextSkillName;
		public Text TextSkillDesc;
		public Image ImageSkillLockedBg;
		public GachaGlowEffect GlowEffect;
		public UIAnimationClip UIAnimation;
		public GachaSkillToggle SkillToggle1;
		public GachaSkillToggle SkillToggle2;

		private ICaretakerController CaretakerController { get; set; }
		private ICaretakerSkillController CaretakerSkillController { get; set; }
		private IAchievementController AchievementController { get; set; }
		/// <summary>
		/// Caretaker shown by the last ShowPopup, or null when the item was missing or not found;
		/// OnSkillToggleClicked reads it again.
		/// </summary>
		private IUserCaretaker UserCaretaker { get; set; }
		/// <summary>
		/// Star reveal tween; a still-playing one is killed before a new reveal starts, so two
		/// reveals never animate the same stars at once.
		/// </summary>
		private Sequence _seq;

		public override void Init()
		{
			CaretakerController = GameLogicController.Instance.CaretakerController;
			CaretakerSkillController = GameLogicController.Instance.CaretakerSkillController;
			AchievementController = GameLogicController.Instance.AchievementController;

			CharacterContainer.Init(GameLogicController.Instance.CharacterController);
		}

		public override void ShowPopup(Dictionary<string, object> param)
		{
			// Cleared first so a reused popup never keeps the previous caretaker; every optional
			// part is then hidden and re-enabled only where this caretaker needs it.
			UserCaretaker = null;

			CharacterContainer.gameObject.SetActive(false);
			JobIcon1.gameObject.SetActive(false);
			JobIconDouble1.gameObject.SetActive(false);
			JobIconDouble2.gameObject.SetActive(false);
			EvenStarContainer.gameObject.SetActive(false);
			OddStarContainer.gameObject.SetActive(false);

			if (param != null && param.ContainsKey(GachaItemObjectKey))
			{
				var gainReward = (IGachaItem)param[GachaItemObjectKey];
				if (gainReward != null)
				{
					CharacterContainer.gameObject.SetActive(true);

					UserCaretaker = CaretakerController.GetUserCaretaker(gainReward.CaretakerId);
					if (UserCaretaker != null)
					{
						CharacterContainer.LoadCharacter(UserCaretaker.CaretakerId);
						CharacterContainer.PlayAnimation("GachaFront", true, false);

						// A caretaker with no second type gets the single icon; otherwise the pair
						// of icons shows both types.
						if (string.IsNullOrEmpty(UserCaretaker.Type2))
						{
							JobIcon1.gameObject.SetActive(true);
							JobIcon1.SetJob(UserCaretaker.Type1);
						}
						else
						{
							JobIconDouble1.gameObject.SetActive(true);
							JobIconDouble1.SetJob(UserCaretaker.Type1);

							JobIconDouble2.gameObject.SetActive(true);
							JobIconDouble2.SetJob(UserCaretaker.Type2);
						}

						var rarity = UserCaretaker.Rarity;
						// Even rarities use the even star row and odd rarities the odd row.
						bool isEven = rarity % 2 == 0;
						EvenStarContainer.gameObject.SetActive(isEven);
						OddStarContainer.gameObject.SetActive(!isEven);

						var starArray = isEven ? GachaStarEvenArray : GachaStarOddArray;
						int starCount = isEven ? GachaStarEvenArray.Length : GachaStarOddArray.Length;
						// Stars to hide, split evenly between both ends. Example: a five-slot odd
						// row with rarity 3 gives hiddenCount 2, so one loop pass hides index 0
						// and index 4, leaving the middle three.
						int hiddenCount = starCount - rarity;

						// All slots are re-enabled first because a previous reveal may have hidden
						// some.
						for (var i = 0; i < starArray.Length; i++)
						{
							starArray[i].gameObject.SetActive(true);
						}

						for (var i = 0; i < hiddenCount / 2; i++)
						{
							starArray[i].gameObject.SetActive(false);
							starArray[starArray.Length - (1 + i)].gameObject.SetActive(false);
						}

						if (_seq != null && _seq.IsPlaying())
						{
							_seq.Kill();
						}

						_seq = DOTween.Sequence();
						// Visible stars pop in one after another, the first at 0.1 s and each next
						// one three frames later; hidden stars are skipped, so no gap appears in
						// the timing.
						float startTime = 0.1f;
						for (var j = 0; j < starArray.Length; j++)
						{
							if (starArray[j].gameObject.activeSelf)
							{
								starArray[j].InsertAnimation(_seq, startTime);
								startTime += LORVAFENEffect.FrameToSec(3);
							}
						}
						_seq.Play();

					TextTitle.text = TranslationService.GetTranslatedText(string.Format("Character_{0}", UserCaretaker.CaretakerId));

					// Only the first skill is shown on open. With more than one skill, both
					// toggles appear with the first one pressed, and OnSkillToggleClicked swaps
					// the content.
					if (UserCaretaker.CaretakerSkillList.Count > 0)
					{
						var userSkill = CaretakerSkillController.GetUserCaretakerSkill(UserCaretaker.CaretakerSkillList[0]);
						if (userSkill != null)
						{
							ImageSkillIcon.sprite = ViewManager.GetIconAtlas().GetSprite(userSkill.CaretakerSkill.Icon);
							TextSkillName.text = TranslationService.GetTranslatedText(string.Format("CaretakerSkill_Name_{0}", UserCaretaker.CaretakerSkillList[0]));

							string descText = TranslationService.GetTranslatedText(string.Format("CaretakerSkillType_Description_{0}", userSkill.CaretakerSkill.SkillType));
							// [Amount] becomes the skill value as a percentage with up to two
							// decimals (0.125 gives 12.5%), and [Name] becomes the translated name
							// of the skill's target location.
							TextSkillDesc.text = descText.Replace("[Amount]", string.Format("{0:0.##}%", userSkill.SkillValue * 100f)).Replace("[Name]", TranslationService.GetTranslatedText(string.Format("ExploreLocation_{0}", userSkill.CaretakerSkill.TargetId)));
							
							// Restores the normal look in case the popup was last left showing a
							// locked skill.
							ImageSkillIcon.color = Color.white;
							ImageSkillLockedBg.gameObject.SetActive(false);
						}

						SkillToggle1.gameObject.SetActive(UserCaretaker.CaretakerSkillList.Count > 1);
						SkillToggle2.gameObject.SetActive(UserCaretaker.CaretakerSkillList.Count > 1);
						SkillToggle1.SetPressed(true);
						SkillToggle2.SetPressed(false);
					}
					else
					{
						Debug.LogError(string.Format("no skill for this caretaker: {0}", UserCaretaker.CaretakerId));
					}
					}
				}

				// These run whenever the parameter key was present, even if the item or caretaker
				// could not be resolved.
				UIAnimation.PlayShowAnimation();

				GlowEffect.PlayAnimation();

				UpdateTranslateText();

				SoundManager.Play("LORVAFEN_SFX_GACHA_Reveal");

				if (UserCaretaker != null)
				{
					// Passes the current total of owned caretakers rather than a step of one.
					AchievementController.UpdateAchievementAmount(AchievementType.CaretakerUnlocked, CaretakerController.GetUserOwnedCaretakerCount());
				}
			}
		}

		/// <summary>
		/// skillOrder is 1-based, matching the two toggles; an order past the end of the
		/// caretaker's skill list only updates the toggle states.
		/// </summary>
		public void OnSkillToggleClicked(int skillOrder)
		{
			SkillToggle1.SetPressed(skillOrder == 1);
			SkillToggle2.SetPressed(skillOrder == 2);

			if (UserCaretaker.CaretakerSkillList.Count >= skillOrder)
			{
				var skill = UserCaretaker.CaretakerSkillList[skillOrder - 1];
				var userSkill = CaretakerSkillController.GetUserCaretakerSkill(skill);
				if (userSkill != null)
				{
					float skillValue = userSkill.SkillValue;
					// A skill not yet learned (level 0) previews its level-1 value, and keeps the
					// stored value if no level-1 entry exists.
					if (userSkill.UserLevel == 0)
					{
						var levelSkill = CaretakerSkillController.GetCaretakerSkillLevel(skill, 1);
						if (levelSkill != null)
						{
							skillValue = levelSkill.SkillValue;
						}
					}
										
					ImageSkillIcon.sprite = ViewManager.GetIconAtlas().GetSprite(userSkill.CaretakerSkill.Icon);
					TextSkillName.text = TranslationService.GetTranslatedText(string.Format("CaretakerSkill_Name_{0}", skill));

					string descText = TranslationService.GetTranslatedText(string.Format("CaretakerSkillType_Description_{0}", userSkill.CaretakerSkill.SkillType));
					TextSkillDesc.text = descText.Replace("[Amount]", string.Format("{0:0.##}%", skillValue * 100f)).Replace("[Name]", TranslationService.GetTranslatedText(string.Format("ExploreLocation_{0}", userSkill.CaretakerSkill.TargetId)));

					// Unlearned skills are drawn darkened to a quarter brightness, with the locked
					// background shown.
					ImageSkillIcon.color = userSkill.UserLevel == 0 ? new Color(0.25f, 0.25f, 0.25f) : Color.white;
					ImageSkillLockedBg.gameObject.SetActive(userSkill.UserLevel == 0);
				}
			}
		}

		public void OnCloseClicked()
		{
			// Ignored while the show or hide animation runs, which also blocks a second close
			// during the hide.
			if (UIAnimation.IsPlaying)
			{
				return;
			}

			// The character is released before the hide animation, and the popup is closed only in
			// the callback once that animation ends.
			CharacterContainer.UnloadCharacter();
			
			UIAnimation.PlayHideAnimation(() =>
				{
					ClosePopup(CallBackIndex.None);
				});
		}

		public override void Back()
		{
			OnCloseClicked();
		}
	}
}
