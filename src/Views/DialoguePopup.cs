/*
 * Shows a character dialogue popup, either one message passed in the parameters or a queued set of
 * dialogues loaded by set id, with DOTween sequences for the character entrance, the bubble
 * pop-in, typewriter text and a bobbing arrow. ShowPopup reads the parameter dictionary and either
 * calls ShowDialogue directly or starts the queue through StartDialogue. Screen clicks or a timed
 * auto-progress sequence call CheckLoadNextDialogue, which records tutorial funnel stats for the
 * dialogue being left and then asks ShowNextDialogue for the next entry. When the queue is empty
 * the popup closes, and a tutorial callback, if one was given, receives the tutorial flag after
 * the hide animation. The shared _seq tween also acts as a busy flag, because clicks are ignored
 * while it plays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.Service;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LORVAFEN.UI;

namespace LORVAFEN.Views
{
    /// <summary>
    /// Dialogue popup.
    /// </summary>
    public class DialoguePopup : Popup
	{
		/// <summary>
		/// Keys read from the dictionary passed to ShowPopup; casts there assume message and
		/// animation are strings, character and set ids are ints, is_left is a bool and the
		/// auto-progress time is a float.
		/// </summary>
		public const string MessageKey = "message";
		public const string CharacterIdKey = "character_id";
		public const string IsLeftKey = "is_left";
		public const string AnimationKey = "animation";
		public const string DialogueSetIdKey = "dialog_set_id";
		public const string TutorialFlagKey = "tutorial_flag";
		public const string TutorialCbKey = "tutorial_cb";
		public const string AutoProgressTimeKey = "auto_progress_time";
		public const string ShowTutorialSkipKey = "show_tutorial_skip";

		public CharacterContainer CharacterContainer;
		public UITextBubble DialogueBubble;
		public Button BtnScreen;
		public CanvasGroup DialogueBubbleCanvasGroup;
		public CanvasGroup ImageBgCanvasGroup;
		public CanvasGroup YellowArrowCanvasGroup;
		public Button BtnSkipTutorial;
		public GameObject BubbleContainer;
		public UIAnimationClip UIAnimation;

		/// <summary>
		/// Current dialogue or bubble-hide animation; while it plays, OnScreenClicked ignores
		/// input.
		/// </summary>
		private Sequence _seq;
		/// <summary>
		/// Timer sequence that advances the queue without clicks; killed on each new ShowPopup and
		/// in OnLeaveView.
		/// </summary>
		private Sequence _seqAutoProgress;
		private Sequence _seqYellowArrow;
		protected TutorialFlag _tutorialFlag;
		protected Action<TutorialFlag> _onTutorialFinishCb;
		/// <summary>
		/// Total seconds for auto-progress; any value above zero disables tap-to-advance and hides
		/// the bubble arrow.
		/// </summary>
		private float _autoProgressTime;
		/// <summary>
		/// Dialogue on screen; its speaker and side decide whether the next entry needs the hide
		/// transition, and it is the one whose stats are tracked when leaving it.
		/// </summary>
		private Dialogue _currentDialogue;
		/// <summary>
		/// Rest position of the bobbing arrow, reapplied before each new bob loop.
		/// </summary>
		private Vector3 _yellowArrowPos;

		#region Services
		private IDialogueService DialogueService { get; set; }
		private ICharacterService CharacterService { get; set; }
		private IStatService StatService { get; set; }
		private ITutorialController TutorialController { get; set; }
		#endregion

		#region Local storage
		/// <summary>
		/// Queue consumed from index 0 by ShowNextDialogue; null in single-message mode, so the
		/// first advance closes the popup.
		/// </summary>
		public List<Dialogue> DialogueList { get; protected set; }
		#endregion

		public override void Init()
		{
			base.Init();

			DialogueService = GameLogicController.Instance.DialogueService;
			CharacterContainer.Init(GameLogicController.Instance.CharacterController);
			StatService = GameLogicController.Instance.StatService;
			TutorialController = GameLogicController.Instance.TutorialController;

			// The arrow position is captured only while still zero, so a later Init keeps the
			// first recorded rest position instead of a point in the bob.
			if (_yellowArrowPos == Vector3.zero)
			{
				_yellowArrowPos = YellowArrowCanvasGroup.transform.localPosition;
			}
		}

		public override void ShowPopup(Dictionary<string, object> param)
		{
			// A running auto-progress timer from an earlier showing would otherwise keep advancing
			// the new dialogue.
			if (_seqAutoProgress != null && _seqAutoProgress.IsPlaying())
			{
				_seqAutoProgress.Kill();
			}

			ImageBgCanvasGroup.alpha = 0;
			// With a null parameter dictionary nothing is loaded or shown beyond hiding the
			// background.
			if (param != null)
			{
				// Flag and callback are taken only as a pair; if either is missing both are reset,
				// so closing then uses the plain close path.
				if (param.ContainsKey(TutorialFlagKey) && param.ContainsKey(TutorialCbKey))
				{
					_tutorialFlag = (TutorialFlag)param[TutorialFlagKey];
					_onTutorialFinishCb = (Action<TutorialFlag>)param[TutorialCbKey];
					if (BtnSkipTutorial != null)
					{
						// The skip button appears only for the intro dialogue tutorial and only
						// when cheats are enabled in the application details.
						BtnSkipTutorial.gameObject.SetActive(_tutorialFlag == TutorialFlag.IntroDialogue && Melsatra.ApplicationDetails.CurrentDetails.EnableCheat);
					}
				}
				else
				{
					_tutorialFlag = TutorialFlag.None;
					_onTutorialFinishCb = null;
				}

				if (param.ContainsKey(DialogueSetIdKey))
				{
					int dialoguedSetId = (int)param[DialogueSetIdKey];
					// ToList copies the set into a new list, so removing entries as they are shown
					// does not change the service's data.
					DialogueList = DialogueService.GetDialogueList(dialoguedSetId).ToList();
				}
				else
				{
					DialogueList = null;
				}

				// Single-message mode: missing keys fall back to an empty message, character id 0,
				// right side and no animation.
				if (DialogueList == null)
				{
					string message = null;
					int characterId = 0;
					bool isLeftSide = false;
					string animation = null;

					if (param.ContainsKey(MessageKey))
					{
						message = (string)param[MessageKey];
					}
					if (param.ContainsKey(CharacterIdKey))
					{
						characterId = (int)param[CharacterIdKey];
					}
					if (param.ContainsKey(IsLeftKey))
					{
						isLeftSide = (bool)param[IsLeftKey];
					}
					if (param.ContainsKey(AnimationKey))
					{
						animation = (string)param[AnimationKey];
					}

					// Returns before auto-progress setup, so a single message always waits for a
					// tap; that tap finds no queue and closes the popup.
					ShowDialogue(true, message, characterId, animation, isLeftSide);
					return;
				}

				// Auto-progress must be set before StartDialogue, while DialogueList still holds
				// every entry, because the interval is divided by that count.
				if (param.ContainsKey(AutoProgressTimeKey))
				{
					SetAutoProgressDialogue((float)param[AutoProgressTimeKey]);
				}
				else
				{
					_autoProgressTime = 0;
				}
				StartDialogue();
				// The tap arrow on the bubble shows only when advancing is manual.
				DialogueBubble.ImageArrow.gameObject.SetActive(_autoProgressTime == 0);
			}
		}

		public virtual void SetAutoProgressDialogue(float autoProgressTime)
		{
			_autoProgressTime = autoProgressTime;
			// The time is split evenly over the queue, with at least one slot. Example: 6 seconds
			// and 3 dialogues give 2-second intervals; StartDialogue shows the first at once,
			// callbacks at 2 s and 4 s show the next two, and the one at 6 s finds the queue empty
			// and closes.
			int div = (DialogueList == null || DialogueList.Count == 0) ? 1 : DialogueList.Count;
			float interval = _autoProgressTime / div;
			// A zero or negative time only stores the value and builds no timer.
			if (_autoProgressTime > 0)
			{
				_seqAutoProgress = DOTween.Sequence();
				for (int i = 0; i < div; i++)
				{
					_seqAutoProgress.AppendInterval(interval);
					_seqAutoProgress.AppendCallback(CheckLoadNextDialogue);
				}
				_seqAutoProgress.Play();
			}
		}

		public override void OnLeaveView()
		{
			base.OnLeaveView();
			_seqAutoProgress.Kill();
			// Resetting the time re-enables tap-to-advance for the next showing.
			_autoProgressTime = 0;
		}

		/// <summary>
		/// The first entry goes through the same path as every later advance, including the close
		/// when the queue is empty.
		/// </summary>
		public virtual void StartDialogue()
		{
			CheckLoadNextDialogue();
		}

		public void ShowDialogue(bool firstDialog, string message, int characterId, string animation, bool isLeftSide = false)
		{
			// Compared before LoadCharacter runs, so it reflects whether the speaker changed from
			// what is on screen.
			bool isNewCharacter = CharacterContainer.CurrentCharacterId != characterId;

			// empty dialogue message if null
			if (message == null)
			{
				message = string.Empty;
			}
			// replace
			message = message.Replace("[NEW_LINE]", Environment.NewLine);

			DialogueBubble.TextBidAmount.text = string.Empty;
			// A new line of dialogue replaces any animation still running rather than queuing
			// behind it.
			if (_seq != null && _seq.IsPlaying())
			{
				_seq.Kill();
			}

			if (isNewCharacter)
			{
				CharacterContainer.LoadCharacter(characterId);
			}

			BubbleContainer.gameObject.SetActive(true);
			// Left side: bubble at x 314 with a left tail, character at x -186 with its x scale
			// forced negative; the right side mirrors this with bubble x 156, character x 186 and
			// positive scale.
			if (isLeftSide)
			{
				// reset position of bubble
				BubbleContainer.transform.localPosition = new Vector3(314f, BubbleContainer.transform.localPosition.y, 0);

				// set tail to left
				DialogueBubble.SetTail(UITextBubble.Direction.Left);

				// move the characterContainer to left side
				CharacterContainer.transform.localPosition = new Vector3(-186f, CharacterContainer.transform.localPosition.y, 0);

				// flip if needed
				float x = CharacterContainer.transform.localScale.x;
				if (x > 0)
				{
					x = -x;
				}
				CharacterContainer.transform.localScale = new Vector3(x, CharacterContainer.transform.localScale.y, CharacterContainer.transform.localScale.z);
			}
			else
			{
				// reset position of bubble
				BubbleContainer.transform.localPosition = new Vector3(156f, BubbleContainer.transform.localPosition.y, 0);

				// set tail to right
				DialogueBubble.SetTail(UITextBubble.Direction.Right);

				// move the characterContainer to right side
				CharacterContainer.transform.localPosition = new Vector3(186f, CharacterContainer.transform.localPosition.y, 0);

				// flip if needed
				float x = CharacterContainer.transform.localScale.x;
				if (x < 0)
				{
					x = -x;
				}
				CharacterContainer.transform.localScale = new Vector3(x, CharacterContainer.transform.localScale.y, CharacterContainer.transform.localScale.z);
			}

			_seq = DOTween.Sequence();

			// The entrance runs for a new speaker or a hidden container. The rest x set just above
			// is read when the tweens are built, so on the left the character snaps to -486,
			// slides to -166 over 8 frames, then settles at -186 over 3 frames.
			if (isNewCharacter || !CharacterContainer.gameObject.activeSelf)
			{
				// appear
				if (isLeftSide)
				{
					_seq.Insert(0f, CharacterContainer.transform.DOLocalMoveX(-486f, 0f).SetEase(Ease.OutCubic));
					_seq.Insert(0f + 0.0001f, CharacterContainer.transform.DOLocalMoveX(CharacterContainer.transform.localPosition.x + 20f, LORVAFENEffect.FrameToSec(8)).SetEase(Ease.OutCubic));
					_seq.Insert(0f + 0.0001f + LORVAFENEffect.FrameToSec(8), CharacterContainer.transform.DOLocalMoveX(CharacterContainer.transform.localPosition.x, LORVAFENEffect.FrameToSec(3)).SetEase(Ease.OutCubic));
				}
				else
				{
					_seq.Insert(0f, CharacterContainer.transform.DOLocalMoveX(486f, 0f).SetEase(Ease.OutCubic));
					_seq.Insert(0f + 0.0001f, CharacterContainer.transform.DOLocalMoveX(CharacterContainer.transform.localPosition.x - 20f, LORVAFENEffect.FrameToSec(8)).SetEase(Ease.OutCubic));
					_seq.Insert(0f + 0.0001f + LORVAFENEffect.FrameToSec(8), CharacterContainer.transform.DOLocalMoveX(CharacterContainer.transform.localPosition.x, LORVAFENEffect.FrameToSec(3)).SetEase(Ease.OutCubic));
				}
				// Activation waits 0.0001 s, until after the instant off-screen snap at time 0, so
				// the character never flashes at its rest position.
				_seq.InsertCallback(0f + 0.0001f, delegate ()
				{
					CharacterContainer.gameObject.SetActive(true);
				});
			}

			float t = 0f;
			// For the first dialogue the bubble is made visible and the popup show animation
			// plays; the timeline offset t stays 0.
			if (firstDialog)
			{
				if (DialogueBubbleCanvasGroup.alpha == 0f)
				{
					DialogueBubbleCanvasGroup.alpha = 1f;
				}
				UIAnimation.PlayShowAnimation();
			}
			else
			{
				// Later dialogues re-animate the bubble only when it is hidden or the speaker
				// changed: drop from 60 units above while fading in over 8 frames, then squash to
				// 0.9545 and back over 3 plus 3 frames, so t ends at 0.0001 s plus 14 frames.
				if (DialogueBubbleCanvasGroup.alpha == 0f || isNewCharacter) {
					_seq.Insert(t, DialogueBubble.transform.DOLocalMoveY(DialogueBubble.transform.localPosition.y + 60f, 0f).SetEase(Ease.OutCubic));
					_seq.Insert(t, DialogueBubbleCanvasGroup.DOFade(0f, 0f).SetEase(Ease.OutCubic));
					t += 0.0001f;
					_seq.Insert(t, DialogueBubble.transform.DOLocalMoveY(DialogueBubble.transform.localPosition.y, LORVAFENEffect.FrameToSec(8)).SetEase(Ease.OutCubic));
					_seq.Insert(t, DialogueBubbleCanvasGroup.DOFade(1f, LORVAFENEffect.FrameToSec(8)).SetEase(Ease.OutCubic));
					t += LORVAFENEffect.FrameToSec(8);
					_seq.Insert(t, DialogueBubble.transform.DOScale(new Vector3(0.9545f, 0.9545f, 1), LORVAFENEffect.FrameToSec(3)).SetEase(Ease.OutCubic));
					t += LORVAFENEffect.FrameToSec(3);
					_seq.Insert(t, DialogueBubble.transform.DOScale(new Vector3(1, 1, 1), LORVAFENEffect.FrameToSec(3)).SetEase(Ease.OutCubic));
					t += LORVAFENEffect.FrameToSec(3);
				}
			}

			// The character animation starts when the bubble entrance ends, at t.
			_seq.InsertCallback(t, delegate ()
			{
				if (animation != null)
				{
					CharacterContainer.PlayAnimation(animation);
				}
			});
			// Typing always starts at 0.0001 s plus 14 frames, the end of the longest bubble
			// entrance, and takes one frame per character; a 30-character message types over
			// FrameToSec(30).
			_seq.Insert(0f + 0.0001f + LORVAFENEffect.FrameToSec(14), DialogueBubble.TextBidAmount.DOText(TypeWriter.GetTweenerText(DialogueBubble.TextBidAmount, message), LORVAFENEffect.FrameToSec(message.Length)).SetEase(Ease.OutCubic));
			// Three frames of hold after the text keeps clicks blocked briefly before the sequence
			// completes and calls the OnDialogueAnimationFinished hook.
			_seq.AppendInterval(LORVAFENEffect.FrameToSec(3));
			_seq.OnComplete(delegate()
			{
				OnDialogueAnimationFinished();
			});
			_seq.Play();

			if (_seqYellowArrow != null && _seqYellowArrow.IsPlaying())
			{
				// Kill with completion set finishes the old bob loop before it is dropped; the
				// position is then reset to the stored rest point anyway.
				_seqYellowArrow.Kill(true);
			}
			YellowArrowCanvasGroup.transform.localPosition = _yellowArrowPos;
			_seqYellowArrow = DOTween.Sequence();
			// Bob loop: jump 3 units up instantly, wait 20 frames, jump back instantly, and repeat
			// without end until killed.
			_seqYellowArrow.Append(YellowArrowCanvasGroup.transform.DOLocalMoveY(YellowArrowCanvasGroup.transform.localPosition.y + 3f, LORVAFENEffect.FrameToSec(0)).SetEase(Ease.OutCubic));
			_seqYellowArrow.AppendInterval(LORVAFENEffect.FrameToSec(20));
			_seqYellowArrow.Append(YellowArrowCanvasGroup.transform.DOLocalMoveY(YellowArrowCanvasGroup.transform.localPosition.y, LORVAFENEffect.FrameToSec(0)).SetEase(Ease.OutCubic));
			_seqYellowArrow.SetLoops(-1, LoopType.Restart);
			_seqYellowArrow.Play();
		}

		/// <summary>
		/// Empty hook called when a dialogue's show sequence completes.
		/// </summary>
		public virtual void OnDialogueAnimationFinished()
		{
		}

		public void HideDialogueBubble()
		{
			BubbleContainer.gameObject.SetActive(false);
			CharacterContainer.UnloadCharacter();
		}

		public void OnScreenClicked()
		{
			// Taps are ignored while a show or hide animation runs and whenever auto-progress is
			// on.
			if (_seq != null && _seq.IsPlaying())
			{
				return;
			}
			if (_autoProgressTime > 0)
			{
				return;
			}

			// action
			this.CheckLoadNextDialogue();

			// sfx
			SoundManager.Play("LORVAFEN_SFX_GENERAL_OpenPanel");
		}

		public virtual void CheckLoadNextDialogue()
		{
			// hack to track stat
			if (_currentDialogue != null)
			{
				// Tutorial phase 1 to 3
				if (_tutorialFlag == TutorialFlag.GoToAuction && _currentDialogue.DialogueSetId == 11)
				{
					switch (_currentDialogue.Sequence)
					{
						case 26:
							StatService.TrackEventWithSession("funnel_a_tutorial_007_realmonalisa");
							break;
						case 27:
							StatService.TrackEventWithSession("funnel_a_tutorial_008_infrance");
							break;
						case 28:
							StatService.TrackEventWithSession("funnel_a_tutorial_009_toretire");
							break;
						case 29:
							StatService.TrackEventWithSession("funnel_a_tutorial_010_gooddaylads");
							break;
						case 30:
							StatService.TrackEventWithSession("funnel_a_tutorial_011_absolutelysir");
							break;
						case 31:
							StatService.TrackEventWithSession("funnel_a_tutorial_012_wonderfultime");
							break;
						case 32:
							StatService.TrackEventWithSession("funnel_a_tutorial_013_onthetop");
							break;
						case 33:
							StatService.TrackEventWithSession("funnel_a_tutorial_014_withthatticket");
							break;
					}
				}
				// Tutorial phase 4
				else if (_tutorialFlag == TutorialFlag.StolenMonaLisaDialogue && _currentDialogue.DialogueSetId == 13)
				{
					switch (_currentDialogue.Sequence)
					{
						case 35:
							StatService.TrackEventWithSession("funnel_a_tutorial_025_specialglow");
							break;
						case 36:
							StatService.TrackEventWithSession("funnel_a_tutorial_026_keepcollecting");
							break;
						case 37:
							StatService.TrackEventWithSession("funnel_a_tutorial_027_whosthat");
							break;
					}
				}
				// Tutorial phase 5
				else if (_tutorialFlag == TutorialFlag.NewMuseumDialogue && _currentDialogue.DialogueSetId == 15)
				{
					switch (_currentDialogue.Sequence)
					{
						case 41:
							StatService.TrackEventWithSession("funnel_a_tutorial_033_ifoundthissmall");
							break;
					}
				}
				// Tutorial phase 6
				else if (_tutorialFlag == TutorialFlag.NewMuseumDialogue2 && _currentDialogue.DialogueSetId == 19)
				{
					switch (_currentDialogue.Sequence)
					{
						case 42:
							StatService.TrackEventWithSession("funnel_a_tutorial_034_imanaged");
							break;
						case 44:
							StatService.TrackEventWithSession("funnel_a_tutorial_035_butfirst");
							break;
					}
				}
				// Tutorial phase 7
				else if (_tutorialFlag == TutorialFlag.LoanDialogue && _currentDialogue.DialogueSetId == 16)
				{
					switch (_currentDialogue.Sequence)
					{
						case 45:
							StatService.TrackEventWithSession("funnel_a_tutorial_036_maybeihelp");
							break;
						case 46:
							StatService.TrackEventWithSession("funnel_a_tutorial_037_whoareyou");
							break;
						case 47:
							StatService.TrackEventWithSession("funnel_a_tutorial_038_lendyoucoin");
							break;
						case 48:
							StatService.TrackEventWithSession("funnel_a_tutorial_039_illbeback");
							break;
					}
				}
				// Tutorial phase 8
				else if (_tutorialFlag == TutorialFlag.ThiefCardDialogue && _currentDialogue.DialogueSetId == 17)
				{
					switch (_currentDialogue.Sequence)
					{
						case 50:
							StatService.TrackEventWithSession("funnel_a_tutorial_041_wegotcoins");
							break;
					}
				}
				// Tutorial phase 10 l2 d1
				else if (_tutorialFlag == TutorialFlag.ChallengeDialogue1 && _currentDialogue.DialogueSetId == 20)
				{
					switch (_currentDialogue.Sequence)
					{
						case 1:
							StatService.TrackEventWithSession("funnel_a_tutorial_043_isthat");
							break;
						case 2:
							StatService.TrackEventWithSession("funnel_a_tutorial_044_justthatcard");
							break;
					}
				}
				// Tutorial phase 10 l2 d2
				else if (_tutorialFlag == TutorialFlag.Challenge)
				{
					if (_currentDialogue.DialogueSetId == 21)
					{
						switch (_currentDialogue.Sequence)
						{
							case 3:
								StatService.TrackEventWithSession("funnel_a_tutorial_045_keeptrackofprogress");
								break;
						}
					}
					else if (_currentDialogue.DialogueSetId == 27)
					{
						switch (_currentDialogue.Sequence)
						{
							case 1:
								StatService.TrackEventWithSession("funnel_a_tutorial_047_challengedialog1");
								break;
							case 2:
								StatService.TrackEventWithSession("funnel_a_tutorial_048_challengedialog2");
								break;
						}
					}
				}
				// Tutorial phase 10 l4
				else if (_tutorialFlag == TutorialFlag.HireCaretaker && _currentDialogue.DialogueSetId == 22)
				{
					switch (_currentDialogue.Sequence)
					{
						case 1:
							StatService.TrackEventWithSession("funnel_a_tutorial_050_igotintel");
							break;
					}
				}
				// Auction fake dialogue
				else if (_tutorialFlag == TutorialFlag.Auction && _currentDialogue.DialogueSetId == 28)
				{
					switch (_currentDialogue.Sequence)
					{
						case 1:
							StatService.TrackEventWithSession("funnel_a_tutorial_016a_fakedialogue1");
							break;
						case 2:
							StatService.TrackEventWithSession("funnel_a_tutorial_016a_fakedialogue2");
							break;
					}
				}
			}

			// An empty or null queue ends the popup: tutorial popups close through the animated
			// overload that later reports the flag, others close directly with no callback index.
			if (!ShowNextDialogue())
			{
				if (_tutorialFlag != TutorialFlag.None)
				{
					ClosePopup(_tutorialFlag);
					return;
				}
				ClosePopup(CallBackIndex.None);
			}
		}

		/// <summary>
		/// Try to show the next dialogue in queue.
		/// </summary>
		public bool ShowNextDialogue()
		{
			if (DialogueList != null && DialogueList.Count > 0)
			{
				// Takes and removes the head of the queue, so each dialogue is shown once.
				var dialogue = DialogueList.ElementAt(0);
				DialogueList.RemoveAt(0);

				_seq = DOTween.Sequence();

				if (_currentDialogue != null)
				{
					// A change of speaker or side first plays the hide transition for the outgoing
					// dialogue and shows the new one from its completion callback, always as a
					// later dialogue.
					if (_currentDialogue.CharacterId != dialogue.CharacterId || dialogue.IsLeftSide != _currentDialogue.IsLeftSide)
					{
						PlayHideBubbleAnimation(delegate ()
						{
							ShowDialogue(false, TranslationService.GetTranslatedText(dialogue.TextKey), dialogue.CharacterId, dialogue.Animation, dialogue.IsLeftSide);
						}, false);
					}
					else
					{
						// Inside this branch _currentDialogue is not null, so this passes false;
						// only the outer else, reached for the first entry, passes true.
						ShowDialogue(_currentDialogue == null, TranslationService.GetTranslatedText(dialogue.TextKey), dialogue.CharacterId, dialogue.Animation, dialogue.IsLeftSide);
					}
				}
				else
				{
					ShowDialogue(_currentDialogue == null, TranslationService.GetTranslatedText(dialogue.TextKey), dialogue.CharacterId, dialogue.Animation, dialogue.IsLeftSide);
				}

				// update current dialogue
				_currentDialogue = dialogue;

				// hack to track stat
				if (_tutorialFlag == TutorialFlag.PanMuseum)
				{
					switch (dialogue.Sequence)
					{
						case 1:
							StatService.TrackEventWithSession("funnel_a_tutorial_004_pricelessartifact");
							break;
						case 2:
							StatService.TrackEventWithSession("funnel_a_tutorial_005_fromancient");
							break;
						case 3:
							StatService.TrackEventWithSession("funnel_a_tutorial_006_crownjewel");
							break;
					}
				}

				return true;
			}

			return false;
		}

		public void OnTutorialSkipClicked()
		{
			TutorialController.SkipTutorial();
			// Closing with EndTutorial makes any tutorial callback receive that flag instead of
			// the current one.
			ClosePopup(TutorialFlag.EndTutorial);
		}

		public void ClosePopup(TutorialFlag flag)
		{
			if (_seqYellowArrow != null && _seqYellowArrow.IsPlaying())
			{
				_seqYellowArrow.Kill(true);
			}

			// After the hide animation the current dialogue is cleared, so the next showing starts
			// with the first-dialogue animation; the popup closes before the tutorial callback
			// runs.
			UIAnimation.PlayHideAnimation(delegate ()
			{
				_currentDialogue = null;
				ClosePopup(CallBackIndex.None);
				if (_onTutorialFinishCb != null)
				{
					_onTutorialFinishCb(flag);
				}
			});
		}

		public void PlayHideBubbleAnimation(Action cb, bool isHideWindow = true)
		{
			// Replacing _seq keeps taps blocked during the transition.
			_seq = DOTween.Sequence();
			float t = 0f;
			// Bubble squashes to 0.955 in y and back over 3 plus 3 frames, then rises 60 units
			// while fading out over 8 frames, then returns to its start y over 8 frames while
			// still transparent. Start positions are read now, so they are restored exactly.
			_seq.Insert(0f, DialogueBubble.transform.DOScaleY(0.955f, LORVAFENEffect.FrameToSec(3)).SetEase(Ease.OutCubic));
			t += LORVAFENEffect.FrameToSec(3);
			_seq.Insert(t, DialogueBubble.transform.DOScaleY(1f, LORVAFENEffect.FrameToSec(3)).SetEase(Ease.OutCubic));
			t += LORVAFENEffect.FrameToSec(3);
			_seq.Insert(t, DialogueBubble.transform.DOLocalMoveY(DialogueBubble.transform.localPosition.y + 60f, LORVAFENEffect.FrameToSec(8)).SetEase(Ease.OutCubic));
			_seq.Insert(t, DialogueBubbleCanvasGroup.DOFade(0, LORVAFENEffect.FrameToSec(8)).SetEase(Ease.OutCubic));
			_seq.Insert(t + LORVAFENEffect.FrameToSec(8), DialogueBubble.transform.DOLocalMoveY(DialogueBubble.transform.localPosition.y, LORVAFENEffect.FrameToSec(8)).SetEase(Ease.OutCubic));
			_seq.Insert(t + LORVAFENEffect.FrameToSec(8), ImageBgCanvasGroup.transform.DOLocalMoveY(ImageBgCanvasGroup.transform.localPosition.y, LORVAFENEffect.FrameToSec(8)).SetEase(Ease.OutCubic));
			// Text drops 120 units and fades out over 4 frames, then snaps back and becomes opaque
			// at the end, ready for the next message.
			_seq.Insert(t, DialogueBubble.TextBidAmount.transform.DOLocalMoveY(DialogueBubble.TextBidAmount.transform.localPosition.y - 120f, LORVAFENEffect.FrameToSec(8)).SetEase(Ease.OutCubic));
			_seq.Insert(t + LORVAFENEffect.FrameToSec(8), DialogueBubble.TextBidAmount.transform.DOLocalMoveY(DialogueBubble.TextBidAmount.transform.localPosition.y, LORVAFENEffect.FrameToSec(0)).SetEase(Ease.OutCubic));
			_seq.Insert(t, DialogueBubble.TextBidAmount.DOFade(0f, LORVAFENEffect.FrameToSec(4)).SetEase(Ease.OutCubic));
			_seq.Insert(t + LORVAFENEffect.FrameToSec(8), DialogueBubble.TextBidAmount.DOFade(1f, LORVAFENEffect.FrameToSec(0)).SetEase(Ease.OutCubic));

			// With no current dialogue only the bubble animates.
			if (_currentDialogue != null)
			{
				// The character track restarts at 2 frames: a 20-unit nudge toward the centre over
				// 3 frames, an exit to ±486 over 8 frames, then an instant return to its start x
				// and deactivation, so ShowDialogue sees it inactive and replays the entrance.
				t = LORVAFENEffect.FrameToSec(2);
				if (_currentDialogue.IsLeftSide)
				{
					_seq.Insert(t, CharacterContainer.transform.DOLocalMoveX(CharacterContainer.transform.localPosition.x + 20f, LORVAFENEffect.FrameToSec(3)).SetEase(Ease.OutCubic));
					t += LORVAFENEffect.FrameToSec(3);
					_seq.Insert(t, CharacterContainer.transform.DOLocalMoveX(-486f, LORVAFENEffect.FrameToSec(8)).SetEase(Ease.OutCubic));
					_seq.Insert(t + LORVAFENEffect.FrameToSec(8), CharacterContainer.transform.DOLocalMoveX(CharacterContainer.transform.localPosition.x, 0f).SetEase(Ease.OutCubic));
				}
				else
				{
					_seq.Insert(t, CharacterContainer.transform.DOLocalMoveX(CharacterContainer.transform.localPosition.x - 20f, LORVAFENEffect.FrameToSec(3)).SetEase(Ease.OutCubic));
					t += LORVAFENEffect.FrameToSec(3);
					_seq.Insert(t, CharacterContainer.transform.DOLocalMoveX(486f, LORVAFENEffect.FrameToSec(8)).SetEase(Ease.OutCubic));
					_seq.Insert(t + LORVAFENEffect.FrameToSec(8), CharacterContainer.transform.DOLocalMoveX(CharacterContainer.transform.localPosition.x, 0f).SetEase(Ease.OutCubic));
				}
				_seq.InsertCallback(t + LORVAFENEffect.FrameToSec(8), delegate ()
				{
					CharacterContainer.gameObject.SetActive(false);
				});
			}
			// The callback runs only when the whole sequence completes, so it is skipped if the
			// sequence is killed first.
			_seq.OnComplete(delegate ()
			{
				if (cb != null)
				{
					cb();
				}
			});
		}
	}
}
