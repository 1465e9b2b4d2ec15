/*
 * Shows a duplicate gacha pull that gives a caretaker skill or levels one up. ShowPopup reads the
 * caretaker id, skill id and new level from its parameters and fills in the caretaker and skill
 * details. It then lays out one skill-point pip per skill level, reusing pips created by earlier
 * shows. The show animation's event callback lights the pips: event 1 plays the newly gained pip,
 * and event 2 plays a staggered yellow animation across all pips when the skill is at its top
 * level. Each show also plays a sound and adds one hire to the achievement count.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
	public class GachaDuplicateResultPopup : Popup
	{
		public const string CaretakerIdKey = "caretaker_id";
		public const string CaretakerSkillIdKey = "caretaker_skill_id";
		public const string LevelKey = "level";
		public SkillPointContainer SkillPointPrefab;
		public TitleContainer TitleContainer;

		public Image ImageGachaGlow1;
		public Image ImageGachaGlow2;
		public CharacterContainer CharacterContainer;
		public UIAnimationClip UIAnimation;
		public GachaGlowEffect GlowEffect;

		public Image ImageSkillIcon;
		public Text TextSkillName;
		public Text TextSkillDesc;
		public Image ImageNewBg;
		public Text TextLevelValue;
		public Text TextCaretakerName;

		public RectTransform SkillPointContainer;
		/// <summary>
		/// Pool of pip instances kept across shows. It grows when a skill has more levels than any
		/// shown before, and surplus entries are hidden.
		/// </summary>
		List<SkillPointContainer> ElementList { get;  set;}

		int _caretakerId;
		int _caretakerSkillId;
		int _level;

		ICaretakerController CaretakerController { get;  set;}
		ICaretakerSkillController CaretakerSkillController { get;  set;}
		IAchievementController AchievementController { get;  set;}

		public override void Init () {
			CaretakerController = GameLogicController.Instance.CaretakerController;
			CaretakerSkillController = GameLogicController.Instance.CaretakerSkillController;
			AchievementController = GameLogicController.Instance.AchievementController;
			ElementList = new List<SkillPointContainer>();
			CharacterContainer.Init(GameLogicController.Instance.CharacterController);
		}

		public override void ShowPopup (Dictionary<string, object> param) {
			if(param != null) {
				if(param.ContainsKey(CaretakerIdKey)) {
					_caretakerId = (int)param[CaretakerIdKey];
				} else {
					_caretakerId = 0;
				}

				if(param.ContainsKey(LevelKey)) {
					_level = (int)param[LevelKey];
				} else {
					_level = 0;
				}

				if(param.ContainsKey(CaretakerSkillIdKey)) {
					_caretakerSkillId = (int)param[CaretakerSkillIdKey];
				} else {
					_caretakerSkillId = 0;
				}

				// Level 1 means the skill was just gained; any other level is shown as a level-up.
				if(_level == 1) {
					TitleContainer.SetText(TranslationService.GetTranslatedText ("UI_NewSkill"));
				} else {
					TitleContainer.SetText(TranslationService.GetTranslatedText ("UI_SkillLevelUp"));
				}

				CharacterContainer.gameObject.SetActive(true);

				var userCaretaker = CaretakerController.GetUserCaretaker(_caretakerId);
				if(userCaretaker != null) {
					CharacterContainer.LoadCharacter (_caretakerId);
					CharacterContainer.PlayAnimation ("StandIdleFront", true);
					TextCaretakerName.text = TranslationService.GetTranslatedText (string.Format ("Character_{0}", _caretakerId));
				}

				SkillPointContainer spcGreenLight = null;
				List<SkillPointContainer> spcYellowLightList = null;
				var userCaretakerSkill = CaretakerSkillController.GetUserCaretakerSkill(_caretakerSkillId);
				if(userCaretakerSkill != null) {
					ImageSkillIcon.sprite = ViewManager.GetIconAtlas().GetSprite(userCaretakerSkill.CaretakerSkill.Icon);
					TextSkillName.text = TranslationService.GetTranslatedText (string.Format("CaretakerSkill_Name_{0}", _caretakerSkillId));
					// [Amount] becomes the skill value as a percentage with up to two decimals
					// (0.125 gives "12.5%"); [Name] becomes the translated name of the target
					// location.
					TextSkillDesc.text = TranslationService.GetTranslatedText (string.Format("CaretakerSkillType_Description_{0}", userCaretakerSkill.CaretakerSkill.SkillType))
						.Replace("[Amount]", string.Format("{0:0.##}%", userCaretakerSkill.SkillValue * 100f))
						.Replace("[Name]", TranslationService.GetTranslatedText(string.Format("ExploreLocation_{0}", userCaretakerSkill.CaretakerSkill.TargetId)));
					ImageNewBg.gameObject.SetActive(userCaretakerSkill.UserLevel == 1);
					TextLevelValue.text = userCaretakerSkill.UserLevel.ToString();

					//Init skill level
					int i = 0;
					// Pip states by level: at the top level every pip is yellow. Otherwise the pip
					// where i + 1 equals the level is the new one (GreenLight, hidden until
					// animated), lower pips are green and higher ones grey. Example: level 3 of 5
					// gives green, green, new, grey, grey.
					for(; i < userCaretakerSkill.CaretakerSkill.TotalLevels; i++) {
						if(i >= ElementList.Count) {
							ElementList.Add (UnityEngine.Object.Instantiate(SkillPointPrefab, SkillPointContainer));
						}

						var element = ElementList[i];
						element.gameObject.SetActive(true);
						element.SetVisible(true);
						if(_level == userCaretakerSkill.CaretakerSkill.TotalLevels) {
							element.SetState (LORVAFEN.UI.SkillPointContainer.State.Yellow);

							if(spcYellowLightList == null) {
								spcYellowLightList = new List<SkillPointContainer>();
							}
							spcYellowLightList.Add(element);
						} else {
							if(i + 1 == _level) {
								element.SetState (LORVAFEN.UI.SkillPointContainer.State.GreenLight);
								// Hidden here so the pip appears only when event 1 of the show
								// animation calls ShowAnimation on it.
								element.SetVisible(false);
								spcGreenLight = element;
							} else {
								if(i + 1 < _level) {
									element.SetState (LORVAFEN.UI.SkillPointContainer.State.Green);
								} else {
									element.SetState (LORVAFEN.UI.SkillPointContainer.State.Grey);
								}
							}
						}
					}

					// Continues from where the first loop stopped, hiding pips left over from a
					// skill with more levels.
					for(; i < ElementList.Count; i++) {
						ElementList[i].gameObject.SetActive(false);
					}
				} else {
					Debug.LogError (string.Format("user caretaker skill is null: {0}", _caretakerSkillId));
				}

				UpdateTranslateText();

				UIAnimation.PlayShowAnimation (null, (int index) => {
					if(index == 1) {
						if(spcGreenLight != null) {
							spcGreenLight.ShowAnimation();
						}
					} else if(index == 2) {
						if(spcYellowLightList != null) {
							// Each yellow pip starts three frames after the one before it.
							float delay = LORVAFENEffect.FrameToSec (3);
							for(int i = 0; i < spcYellowLightList.Count; i++) {
								spcYellowLightList[i].ShowYellowAnimation(i * delay);
							}
						}
					}
				});

				GlowEffect.PlayAnimation();

				SoundManager.Play("LORVAFEN_SFX_GACHA_Reveal");

				// Each shown result counts as one hire toward the achievement total.
				AchievementController.UpdateAchievementAmount (AchievementType.HireColleagueCount, 1);
			}
		}

		public void OnCloseClicked() {
			if (UIAnimation.IsPlaying) {
				return;
			}


			CharacterContainer.UnloadCharacter();
			UIAnimation.PlayHideAnimation (() => {
				ClosePopup (CallBackIndex.None);
			}, true);
		}

		public override void Back () {
			base.Back ();
			OnCloseClicked ();
		}
	}
}
