/*
 * Base tutorial overlay that walks the player through a numbered list of TutorialTooltip steps for
 * one TutorialFlag. ShowPopup reads the flag and step count from its parameters, and
 * CheckLoadTooltip plays any dialogue tied to a step before LoadTooltip places an animated arrow
 * and a click area over that step's target button. Taps on the click area are forwarded to the
 * target's onClick, tracked as funnel events, and advance to the next step, closing after the
 * last. LateUpdate keeps the overlay on the target, and OnTutorialTipRegistered loads steps whose
 * tooltip registers later.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LORVAFEN.Controllers;
using Melsatra;
using LORVAFEN.Models;
using LORVAFEN.UI;
using LORVAFEN.Service;

namespace LORVAFEN.Views
{
	public class TutorialTooltipPopup : Popup
	{
        public RectTransform TooltipContainer;
        public Image ImageArrow;
        public Image ImageArrowShadow;
        public Transform TooltipArrowRoot;
        public Button BtnClickArea;
        public TutorialButtonScale TutorialButtonScale;

        /// <summary>
        /// Null while no step is loaded; OnTutorialTipRegistered only loads a step while this is
        /// null.
        /// </summary>
        protected TutorialTooltip _activeTutorialTooltip;
        /// <summary>
        /// The target button's own onClick event, invoked when the click area is tapped.
        /// </summary>
        protected Button.ButtonClickedEvent _onClickCb;
        protected int _currentIndex;
        protected TutorialFlag _tutorialFlag;
        /// <summary>
        /// Keeps its previous value when the parameters lack the count key; at 0 the first tap
        /// closes the popup.
        /// </summary>
        protected int _tooltipCount;

        private RectTransform _tutorialClickRectTransform;
        private RectTransform _targetClickRectTransform;
        private DG.Tweening.Sequence _seq;
        private DG.Tweening.Sequence _seq2;

        /// <summary>
        /// Dialogue to play before a step, keyed by step index; entries are removed once used, so
        /// loading that index again skips the dialogue.
        /// </summary>
        private Dictionary<int, TutorialTooltipDialogue> _tooltipDialogueDict;

		protected ITutorialController TutorialController { get; set; }
		protected IStatService StatService { get; set; }

		public const string TutorialFlagKey = "tutorial_flag";
		public const string TooltipCountKey = "tooltip_count";

		public override void Init()
		{
			base.Init();
			TutorialController = GameLogicController.Instance.TutorialController;
			StatService = GameLogicController.Instance.StatService;
			Hide();
		}

		/// <summary>
		/// Without the flag key nothing loads and no registration subscription is made; earlier
		/// subscriptions are cleared either way.
		/// </summary>
		public override void ShowPopup(System.Collections.Generic.Dictionary<string, object> param)
		{
			_currentIndex = 0;
			ClearDisposables();
			if (param != null && param.ContainsKey(TutorialFlagKey))
			{
				_tutorialFlag = (TutorialFlag)param[TutorialFlagKey];
				if (param.ContainsKey(TooltipCountKey))
				{
					_tooltipCount = (int)param[TooltipCountKey];
				}
				_tooltipDialogueDict = TutorialController.GetTutorialTooltipDialogueDict(_tutorialFlag.ToString());
				List<TutorialTooltip> tooltipList = TutorialController.GetTutorialTooltipList(_tutorialFlag);
				if (tooltipList != null)
				{
					CheckLoadTooltip(_tutorialFlag, _currentIndex);
				}

				AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe<ITutorialController, TutorialTooltip>(TutorialController, () => TutorialController.TriggerTooltipRegistered, OnTutorialTipRegistered));
			}
		}

		/// <summary>
		/// Covers target buttons that register after the popup opened: a step loads only if it
		/// matches this flag and the current index and no step is active.
		/// </summary>
		protected virtual void OnTutorialTipRegistered()
		{
			TutorialTooltip tooltip = TutorialController.TriggerTooltipRegistered;
			if (tooltip != null && tooltip.TutorialFlag == _tutorialFlag &&
				_currentIndex == tooltip.Index && _activeTutorialTooltip == null)
			{
				CheckLoadTooltip(_tutorialFlag, _currentIndex);
			}
		}

		/// <summary>
		/// The entry is removed at once, before the dialogue finishes; the container stays hidden
		/// until the dialogue callback loads the step and shows it.
		/// </summary>
		protected void CheckLoadTooltip(TutorialFlag flag, int index)
		{
			if (_tooltipDialogueDict != null && _tooltipDialogueDict.ContainsKey(index))
			{
				TooltipContainer.gameObject.SetActive(false);
				ViewManager.ShowTutorialDialoguePopup(_tooltipDialogueDict[index].DialogueSetId, flag, (finishedFlag) =>
				{
					LoadTooltip(flag, index);
					TooltipContainer.gameObject.SetActive(true);
				});
				_tooltipDialogueDict.Remove(index);
			}
			else
			{
				LoadTooltip(flag, index);
			}
		}

		/// <summary>
		/// Finds the step by its Index in the list for _tutorialFlag; the first match wins.
		/// </summary>
		protected void LoadTooltip(TutorialFlag flag, int index)
		{
			List<TutorialTooltip> tooltipList = TutorialController.GetTutorialTooltipList(_tutorialFlag);
			if (tooltipList != null && tooltipList.Count > 0)
			{
				_activeTutorialTooltip = tooltipList.FirstOrDefault(x => x.Index == index);
				if (_activeTutorialTooltip != null)
				{
					_tutorialClickRectTransform = BtnClickArea.GetComponent<RectTransform>();
					_targetClickRectTransform = _activeTutorialTooltip.BtnTarget.GetComponent<RectTransform>();
					TutorialButtonScale.TargetButtonSource = _activeTutorialTooltip.BtnTarget;
					_onClickCb = _activeTutorialTooltip.BtnTarget.onClick;
					ImageArrow.transform.rotation = _activeTutorialTooltip.transform.rotation;
					ImageArrowShadow.transform.rotation = _activeTutorialTooltip.transform.rotation;
					// The arrow copies the tooltip's rotation and scale, mirrored on x only when
					// the z angle is exactly 90 or 180: scale x 1 at 180 degrees becomes -1.
					float arrowAngle = _activeTutorialTooltip.transform.localRotation.eulerAngles.z;
					Vector3 localScale = new Vector3(
						(arrowAngle == 90 || arrowAngle == 180) ? -_activeTutorialTooltip.transform.localScale.x : _activeTutorialTooltip.transform.localScale.x,
						_activeTutorialTooltip.transform.localScale.y,
						_activeTutorialTooltip.transform.localScale.z);
					ImageArrow.transform.localScale = localScale;
					ImageArrowShadow.transform.localScale = localScale;

					UpdateTutorialUIPosition();

					// Moving to the last sibling index draws the overlay above its siblings.
					transform.SetSiblingIndex(transform.parent.childCount);

					// Old arrow animations are stopped and the arrow root reset so each step
					// starts from the same state.
					if (_seq != null && _seq.IsPlaying())
					{
						_seq.Kill(false);
					}
					if (_seq2 != null && _seq2.IsPlaying())
					{
						_seq2.Kill(true);
					}

					ImageArrow.color = LORVAFENEffect.ZeroAlpha;
					ImageArrowShadow.color = LORVAFENEffect.ZeroAlpha;
					TooltipArrowRoot.localPosition = Vector3.zero;
					// The click area stays disabled for the first 0.5 s, so a tap just as the step
					// appears is ignored; the arrows fade in over 4 frames at the same moment.
					BtnClickArea.interactable = false;

					_seq = DG.Tweening.DOTween.Sequence();
					_seq.InsertCallback(0.5f, () =>
					{
						BtnClickArea.interactable = true;
						_tutorialClickRectTransform.gameObject.SetActive(true);
					});
					_seq.Insert(0.5f, ImageArrow.DOFade(1, LORVAFENEffect.FrameToSec(4)));
					_seq.Insert(0.5f, ImageArrowShadow.DOFade(1, LORVAFENEffect.FrameToSec(4)));
					// Once faded in, the arrow bobs 40 units: down for 0 and 180 degrees, +x for
					// 90, -x for 270, no movement for any other angle. It moves out over 12 frames
					// and back over 16 starting at frame 15, repeating until killed.
					_seq.OnComplete(() =>
					{
						Vector3 arrowPos = TooltipArrowRoot.localPosition;
						Vector3 arrowMove = Vector3.zero;
						switch (Mathf.RoundToInt(arrowAngle))
						{
							case 0:
								arrowMove.y -= 40;
								break;
							case 90:
								arrowMove.x += 40;
								break;
							case 180:
								arrowMove.y -= 40;
								break;
							case 270:
								arrowMove.x -= 40;
								break;
						}
						_seq2 = DG.Tweening.DOTween.Sequence();
						_seq2.Insert(0, TooltipArrowRoot.DOLocalMove(arrowPos + arrowMove, LORVAFENEffect.FrameToSec(12)).SetEase(Ease.Linear));
						_seq2.AppendInterval(LORVAFENEffect.FrameToSec(2));
						_seq2.Insert(LORVAFENEffect.FrameToSec(15), TooltipArrowRoot.DOLocalMove(arrowPos, LORVAFENEffect.FrameToSec(16)).SetEase(Ease.Linear));
						_seq2.SetLoops(-1);
						_seq2.Play();
					});
					_seq.Play();
					Show();
				}
				else
				{
					// No step with this index is registered yet: the overlay hides and forwarding
					// is cleared, so taps do nothing until OnTutorialTipRegistered loads it.
					BtnClickArea.gameObject.SetActive(false);
					TooltipContainer.gameObject.SetActive(false);

					TutorialButtonScale.TargetButtonSource = null;
					_onClickCb = null;
					_tutorialClickRectTransform = null;
					_targetClickRectTransform = null;
				}
			}
			else
			{
				Hide();
			}
		}

		/// <summary>
		/// Runs after Update so the overlay follows the target after it moves or animates.
		/// </summary>
		public void LateUpdate()
		{
			UpdateTutorialUIPosition();
		}

		private void UpdateTutorialUIPosition()
		{
			if (_activeTutorialTooltip != null && _tutorialClickRectTransform != null && _targetClickRectTransform != null)
			{
				// Copies the target's size and pivot so the click area covers it exactly.
				_tutorialClickRectTransform.SetSize(_targetClickRectTransform.GetSize());
				_tutorialClickRectTransform.pivot = _targetClickRectTransform.pivot;
				BtnClickArea.transform.position = _activeTutorialTooltip.BtnTarget.transform.position;
				TooltipContainer.transform.position = _activeTutorialTooltip.transform.position;
			}
		}

		/// <summary>
		/// The click area is disabled at once so a double tap cannot skip a step; LoadTooltip
		/// re-enables it. The event name depends on the flag and the index before it advances. With
		/// _tooltipCount 2 under GoToAuction, a tap at index 0 tracks one event and loads index 1;
		/// a tap at index 1 tracks the other, the index becomes 2, and the popup hides and closes.
		/// </summary>
		public virtual void OnTargetButtonClicked()
		{
			if (_onClickCb != null)
			{
				BtnClickArea.interactable = false;
				_onClickCb.Invoke();

				if (_tutorialFlag == TutorialFlag.GoToAuction)
				{
					switch (_currentIndex)
					{
						case 0:
							TrackEventService.TrackEvent("funnel_a_tutorial_015_tapauction", StatService.SessionCount.ToString());
							break;
						case 1:
							TrackEventService.TrackEvent("funnel_a_tutorial_016_tapauctionenter", StatService.SessionCount.ToString());
							break;
					}
				}
				else if (_tutorialFlag == TutorialFlag.GoToPlaceArtifact)
				{
					switch (_currentIndex)
					{
						case 0:
							TrackEventService.TrackEvent("funnel_a_tutorial_019_artifactmenuarrow", StatService.SessionCount.ToString());
							break;
						case 1:
							TrackEventService.TrackEvent("funnel_a_tutorial_020_artifactmenuadd", StatService.SessionCount.ToString());
							break;
						case 2:
							TrackEventService.TrackEvent("funnel_a_tutorial_021_artifactmenudisplay", StatService.SessionCount.ToString());
							break;
						case 3:
							TrackEventService.TrackEvent("funnel_a_tutorial_022_artifactmenuexit", StatService.SessionCount.ToString());
							break;
					}
				}
				else if (_tutorialFlag == TutorialFlag.Challenge)
				{
					switch (_currentIndex)
					{
						case 0:
							TrackEventService.TrackEvent("funnel_a_tutorial_046_challengemenu", StatService.SessionCount.ToString());
							break;
					}
				}
				else if (_tutorialFlag == TutorialFlag.HireCaretaker)
				{
					switch (_currentIndex)
					{
						case 0:
							TrackEventService.TrackEvent("funnel_a_tutorial_051_caretakermenu", StatService.SessionCount.ToString());
							break;
						case 1:
							TrackEventService.TrackEvent("funnel_a_tutorial_052_caretakerrecruit", StatService.SessionCount.ToString());
							break;
						case 2:
							TrackEventService.TrackEvent("funnel_a_tutorial_053_caretakercoinhire", StatService.SessionCount.ToString());
							break;
						case 3:
							TrackEventService.TrackEvent("funnel_a_tutorial_054_caretakerok", StatService.SessionCount.ToString());
							break;
						case 4:
							TrackEventService.TrackEvent("funnel_a_tutorial_055_caretakerexit", StatService.SessionCount.ToString());
							break;
					}
				}
				else if (_tutorialFlag == TutorialFlag.AppointCaretaker)
				{
					switch (_currentIndex)
					{
						case 0:
							TrackEventService.TrackEvent("funnel_a_tutorial_056_caretakerslot", StatService.SessionCount.ToString());
							break;
						case 1:
							TrackEventService.TrackEvent("funnel_a_tutorial_057_caretakerappoint", StatService.SessionCount.ToString());
							break;
						case 2:
							TrackEventService.TrackEvent("funnel_a_tutorial_058_caretakerexit", StatService.SessionCount.ToString());
							break;
					}
				}

				_currentIndex++;
				if (_currentIndex < _tooltipCount)
				{
					CheckLoadTooltip(_tutorialFlag, _currentIndex);
				}
				else
				{
					Hide();
					ClosePopup(CallBackIndex.None);
				}
			}
		}

		protected void Hide()
		{
			BtnClickArea.gameObject.SetActive(false);
			TooltipContainer.gameObject.SetActive(false);
			// Scale is zeroed as well as deactivated; Show restores both along with ImageBlock.
			BtnClickArea.transform.localScale = Vector3.zero;
			TooltipContainer.transform.localScale = Vector3.zero;

			ImageBlock.gameObject.SetActive(false);
		}

		protected void Show()
		{
			BtnClickArea.gameObject.SetActive(true);
			TooltipContainer.gameObject.SetActive(true);
			BtnClickArea.transform.localScale = Vector3.one;
			TooltipContainer.transform.localScale = Vector3.one;

			ImageBlock.gameObject.SetActive(true);
		}

		/// <summary>
		/// Clearing these stops LateUpdate repositioning and turns taps into no-ops; subscriptions
		/// are cleared by subclasses or the next ShowPopup.
		/// </summary>
		public override void OnLeaveView()
		{
			base.OnLeaveView();
			_activeTutorialTooltip = null;
			_onClickCb = null;
			_tutorialClickRectTransform = null;
			_targetClickRectTransform = null;
		}
	}
}
