/*
 * Drives one avatar slot in a list or grid. Init supplies the sprite atlas and translation
 * service. SetData stores an IAvatarCellData and a display mode, then calls UpdateCell, which
 * resets every overlay and picks icon, rarity star, add, unlockable or locked visuals for that
 * mode. A New badge wiggles through a looping DOTween sequence held in _newAnimationSeq, and an
 * optional busy-check delegate can dim the icon and show a busy tag. Clicks reach OnClickCB only
 * while the locked overlay is hidden, and each accepted click clears the New badge.
 */
using System.Linq;
using System;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using LORVAFEN.Models;
using System.Xml.Serialization;
using LORVAFEN.Service;

namespace LORVAFEN.UI
{
	public class AvatarCell : MonoBehaviour
	{
		public Image ImageAddBg;

		public Image ImageUnlockedBg;
		public Text TextUnlocked;
		public Text TextUnlockAmount;

		public Image ImageIcon;

		public JobIcon JobIcon1;
		public JobIcon JobIcon2;

		public Image ImageStarBg;
		public Text TextRarity;
		public Image ImageNewBg;
		public Text TextNew;

		public Image ImageLockedBg;

		public Button BtnArea;

		public Image ImageBusyTagBg;
		public Text TextBusy;

		/// <summary>
		/// Selects how UpdateCell lays out the cell; None has no case in its switch, so the cell is
		/// only reset and then gets the New and busy checks.
		/// </summary>
		public enum ModeEnum
    	{
        	None,
        	Position,
        	Collection,
			Gacha,
      	};

		// 리소스 가져옴
		private SpriteAtlas _iconAtlas;
		private ITranslationService TranslationService { get; set; }
		/// <summary>
		/// Set through SetCheckBusyState; UpdateCell calls it with "Caretaker", the caretaker id
		/// and true, and a true result shows the busy tag; while null, no busy check runs.
		/// </summary>
		private Func<string, int, bool, bool> _checkBusyFunc;

		// 인터랙션 관련
		public Action<AvatarCell> OnClickCB { get; set; }

		// 데이터
		public IAvatarCellData Data { get; protected set; }
		public ModeEnum Mode { get; protected set; }
		public bool IsUnlocked
		{
			get
			{
				if (Data == null)
				{
					return false;
				}
				return Data.IsUnlocked;
			}
		}
		public string SlotType { get; protected set; }
		/// <summary>
		/// An unlocked slot with CaretakerId 0; the &amp;&amp; stops on IsUnlocked, which is false
		/// for null Data, so Data is never read when null.
		/// </summary>
		public bool IsEmpty
		{
			get { return IsUnlocked && Data.CaretakerId == 0; }
		}

		private RectTransform _iconRectTransform;
		public void Awake()
		{
			// Hidden until UpdateCell decides from Data.IsNew whether the badge shows.
			if (ImageNewBg != null)
			{
				ImageNewBg.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Must run before SetData or LoadIcon: LoadIcon reads _iconAtlas and _iconRectTransform,
		/// and the New and busy texts use TranslationService.
		/// </summary>
		public void Init(SpriteAtlas iconAtlas, ITranslationService translationService)
		{
			_iconAtlas = iconAtlas;
			TranslationService = translationService;
			_iconRectTransform = ImageIcon.GetComponent<RectTransform>();
		}

		public void SetVisible(bool isVisible)
		{
			this.gameObject.SetActive(isVisible);
		}

		public void OnButtonClick()
		{
			// A visible locked overlay swallows the click; the New badge is cleared only after the
			// callback has run.
			if (OnClickCB != null&&!ImageLockedBg.gameObject.activeSelf)
			{
				OnClickCB(this);

				if (ImageNewBg != null)
				{
					ResetNewAnimation();	//stop before clear New flag
					ImageNewBg.gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Kills a playing sequence and always drops the reference, so the next PlayNewAnimation
		/// builds a fresh one.
		/// </summary>
		private void ResetNewAnimation(){
			if (_newAnimationSeq != null && _newAnimationSeq.IsPlaying())
			{
				_newAnimationSeq.Kill();
			}
			_newAnimationSeq=null;
		}

		public void SetData(IAvatarCellData data, ModeEnum mode=ModeEnum.Collection, string slotType=null)
		{
			this.Data = data;
			this.Mode = mode;
			this.SlotType = slotType;
			
			UpdateCell();

			// PlayNewAnimation kills a playing sequence first, so this second call after
			// UpdateCell restarts the wiggle instead of running two at once.
			PlayNewAnimation();
		}
		public void SetCheckBusyState(Func<string, int, bool, bool> checkFunc){
			_checkBusyFunc=checkFunc;
		}
		public void UpdateCell()
		{
			// Null data leaves the cell exactly as it was, visible or not.
			if (Data != null)
			{
				this.gameObject.SetActive(true);

				// Every overlay, the icon and its tint are reset first because cells are reused;
				// each mode below then switches on only what it needs.
				ImageStarBg.gameObject.SetActive(false);
				JobIcon1.SetJob(null);
				JobIcon2.SetJob(null);

				ImageAddBg.gameObject.SetActive(false);
				ImageUnlockedBg.gameObject.SetActive(false);
				ImageLockedBg.gameObject.SetActive(false);

				ImageIcon.color = Color.white;
				
				if(ImageBusyTagBg!=null)ImageBusyTagBg.gameObject.SetActive(false);
				ImageIcon.sprite = null;
				ImageIcon.gameObject.SetActive(false);

				switch (Mode)
				{
					// An occupied unlocked slot shows icon and rarity, an empty one the add image;
					// a locked slot shows its cost when CanUnlock is true, otherwise the lock
					// overlay.
					case ModeEnum.Position:
						if (Data.IsUnlocked)
						{
							if (Data.CaretakerId > 0)
							{
								LoadIcon(true);
								ImageStarBg.gameObject.SetActive(true);
								TextRarity.text = Data.Rarity.ToString();
							}
							else
							{
								ImageAddBg.gameObject.SetActive(true);
							}
						}
						else
						{
							if (Data.CanUnlock)
							{
								SetUnlockable(Data.UnlockCost);
							}
							else
							{
								SetLocked();
							}
						}
						break;

					// The icon always shows here, dimmed to 0.25 grey when the avatar is not
					// unlocked.
					case ModeEnum.Collection:
						LoadIcon(Data.IsUnlocked);
						break;

					// The whole cell is hidden when there is no caretaker (CaretakerId 0 or
					// below).
					case ModeEnum.Gacha:
						if (Data.CaretakerId > 0)
						{
							LoadIcon(true);
							ImageStarBg.gameObject.SetActive(true);
							TextRarity.text = Data.Rarity.ToString();
						}
						else
						{
							this.gameObject.SetActive(false);
						}
						break;
				}

				//Check New Flag
				if (ImageNewBg != null)
				{
					ImageNewBg.gameObject.SetActive(Data.IsNew);
					PlayNewAnimation();
				}

				// The label is translated only for new avatars; otherwise TextNew keeps whatever
				// text it had.
				if(TextNew != null && Data.IsNew){
					TextNew.text=TranslationService.GetTranslatedText("UI_New");
				}

				//Check Busy State
				if (_checkBusyFunc!=null && Data.CaretakerId > 0 && _checkBusyFunc("Caretaker",Data.CaretakerId,true))
				{
					// Runs after the mode branch, so the grey busy tint replaces the white that
					// LoadIcon set.
					ShowBusyTag();
				}
			}
		}

		private Sequence _newAnimationSeq;
		private void PlayNewAnimation(){
			if (_newAnimationSeq != null && _newAnimationSeq.IsPlaying())
			{
				_newAnimationSeq.Kill();
			}
			// Builds the sequence only while the badge is enabled and active in the hierarchy, so
			// a hidden badge gets no tween.
			if (ImageNewBg != null && ImageNewBg.isActiveAndEnabled)
			{
				// Reset first because a sequence killed mid-tween leaves the badge tilted.
				ImageNewBg.rectTransform.localRotation=Quaternion.identity;
				_newAnimationSeq=DOTween.Sequence();
				// Repeats forever: each cycle waits 13 frames, tilts through -6.4, 0, 7.3, 0, -6.4
				// and 0 degrees around Z in six 3-frame steps, then pauses 2 seconds; FrameToSec
				// turns the frame counts into seconds.
				_newAnimationSeq.SetLoops(-1);
				_newAnimationSeq.AppendInterval(LORVAFENEffect.FrameToSec(13));
				_newAnimationSeq.Append(ImageNewBg.rectTransform.DOLocalRotate(new Vector3(0,0,-6.4f),LORVAFENEffect.FrameToSec(3)));
				_newAnimationSeq.Append(ImageNewBg.rectTransform.DOLocalRotate(new Vector3(0,0,0),LORVAFENEffect.FrameToSec(3)));
				_newAnimationSeq.Append(ImageNewBg.rectTransform.DOLocalRotate(new Vector3(0,0,7.3f),LORVAFENEffect.FrameToSec(3)));
				_newAnimationSeq.Append(ImageNewBg.rectTransform.DOLocalRotate(new Vector3(0,0,0),LORVAFENEffect.FrameToSec(3)));
				_newAnimationSeq.Append(ImageNewBg.rectTransform.DOLocalRotate(new Vector3(0,0,-6.4f),LORVAFENEffect.FrameToSec(3)));
				_newAnimationSeq.Append(ImageNewBg.rectTransform.DOLocalRotate(new Vector3(0,0,0),LORVAFENEffect.FrameToSec(3)));
				_newAnimationSeq.AppendInterval(2);
				_newAnimationSeq.Play();
			}
		}

		public void LoadIcon(bool isUnlocked, string overrideIcon=null)
		{
			// overrideIcon wins over Data.Icon; when both are null nothing changes, so the icon
			// stays hidden from the UpdateCell reset.
			string icon=overrideIcon!=null ? overrideIcon : (Data!=null ? Data.Icon : null);
			if (icon != null)
			{
				ImageIcon.gameObject.SetActive(true);
				ImageIcon.sprite = _iconAtlas.GetSprite(icon);
				ImageIcon.SetNativeSize();

				//Change icon pivot based on its sprite pivot
				if (ImageIcon.sprite != null)
				{
					// Turns the sprite's pixel pivot into a normalized RectTransform pivot after
					// SetNativeSize has sized the rect. Example: sizeDelta (100, 200),
					// pixelsPerUnit 1 and sprite pivot (50, 20) give pivot (0.5, 0.1).
					Vector2 size = _iconRectTransform.sizeDelta;
					size *= ImageIcon.pixelsPerUnit;

					Vector2 pivot = ImageIcon.sprite.pivot;
					Vector2 newPivot = new Vector2(pivot.x / size.x, pivot.y / size.y);

					_iconRectTransform.pivot = newPivot;
				}

				ImageIcon.color = isUnlocked ? Color.white : new Color(0.25f, 0.25f, 0.25f);
			}
		}

		/// <summary>
		/// Shows the unlock background with the cost passed through Converters.ShortenNumberText;
		/// UpdateCell uses it for Position slots that can be unlocked.
		/// </summary>
		public void SetUnlockable(long unlockCost)
		{
			ImageUnlockedBg.gameObject.SetActive(true);
			TextUnlockAmount.text = Converters.ShortenNumberText(unlockCost);
		}

		public void SetLocked()
		{
			ImageLockedBg.gameObject.SetActive(true);
		}

		/// <summary>
		/// Forces the empty add state whatever Data holds, hiding the busy tag, New badge, icon,
		/// star and both job icons.
		/// </summary>
		public void SetAvailable()
		{
			ImageAddBg.gameObject.SetActive(true);
			
			if(ImageBusyTagBg!=null)ImageBusyTagBg.gameObject.SetActive(false);
			if(ImageNewBg!=null)ImageNewBg.gameObject.SetActive(false);

			ImageIcon.sprite = null;
			ImageIcon.gameObject.SetActive(false);
			ImageStarBg.gameObject.SetActive(false);
			JobIcon1.SetJob(null);
			JobIcon2.SetJob(null);
		}

		/// <summary>
		/// The 0.25 grey tint marks the caretaker as busy; TranslationService from Init must be set
		/// when TextBusy is assigned.
		/// </summary>
		public void ShowBusyTag(){
			if(ImageBusyTagBg!=null)ImageBusyTagBg.gameObject.SetActive(true);
			ImageIcon.color=new Color(0.25f, 0.25f, 0.25f);

			if(TextBusy!=null) TextBusy.text=TranslationService.GetTranslatedText("UI_Busy");
		}

		public void HideNewFlag(){
			if(ImageNewBg!=null && ImageNewBg.gameObject.activeSelf){
				ImageNewBg.gameObject.SetActive(false);
			}
		}
	}
}
