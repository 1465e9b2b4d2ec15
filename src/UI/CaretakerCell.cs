/*
 * Shows one caretaker slot from an IUserCaretaker. Init supplies the sprite atlas and translation
 * service, and SetData stores the data and calls UpdateCell. UpdateCell resets the overlays, then
 * shows either the icon with its rarity star or the add image. An optional busy-check delegate
 * dims the icon and shows a busy tag, and every click is forwarded to OnClickCB when one is set.
 */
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
	public class CaretakerCell : MonoBehaviour
	{
		public Image ImageAddBg;

		public Image ImageIcon;

		public Image ImageStarBg;
		public Text TextRarity;

		public Button BtnArea;

		public Image ImageBusyTagBg;
		public Text TextBusy;

		// 리소스 가져옴
		private SpriteAtlas _iconAtlas;
		private ITranslationService TranslationService { get; set; }
		private Func<string, int, bool, bool> _checkBusyFunc;

		// 인터랙션 관련
		public Action<CaretakerCell> OnClickCB { get; set; }

		// 데이터
		public IUserCaretaker Data { get; protected set; }
		public bool IsUnlocked
		{
			get
			{
				if (Data == null)
				{
					return false;
				}
				return Data.IsOwned;
			}
		}
		public string SlotType { get; protected set; }
		/// <summary>
		/// Ownership comes from IsOwned; Data is read only after IsUnlocked, which is false for
		/// null Data.
		/// </summary>
		public bool IsEmpty
		{
			get { return IsUnlocked && Data.CaretakerId == 0; }
		}

		private RectTransform _iconRectTransform;

		/// <summary>
		/// Needed before SetData: LoadIcon reads _iconAtlas and _iconRectTransform, and ShowBusyTag
		/// uses TranslationService.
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
			if (OnClickCB != null)
			{
				OnClickCB(this);
			}
		}

		public void SetData(IUserCaretaker data)
		{
			this.Data = data;
			
			UpdateCell();
		}
		public void SetCheckBusyState(Func<string, int, bool, bool> checkFunc){
			_checkBusyFunc=checkFunc;
		}
		public void UpdateCell()
		{
			// Null data leaves the cell unchanged; otherwise every overlay is reset first because
			// cells are reused.
			if (Data != null)
			{
				this.gameObject.SetActive(true);

				ImageStarBg.gameObject.SetActive(false);

				ImageAddBg.gameObject.SetActive(false);

				ImageIcon.color = Color.white;
				
				if(ImageBusyTagBg!=null)ImageBusyTagBg.gameObject.SetActive(false);
				ImageIcon.sprite = null;
				ImageIcon.gameObject.SetActive(false);
				// A positive CaretakerId shows icon and rarity; zero or below shows the add image.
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

				//Check Busy State
				if (_checkBusyFunc!=null && Data.CaretakerId > 0 && _checkBusyFunc("Caretaker",Data.CaretakerId,true))
				{
					// Shown after LoadIcon so the grey busy tint replaces its white.
					ShowBusyTag();
				}
			}
		}

		public void LoadIcon(bool isUnlocked, string overrideIcon=null)
		{
			// overrideIcon takes precedence over Data.Icon; with neither, the icon is left hidden.
			string icon=overrideIcon!=null ? overrideIcon : (Data!=null ? Data.Icon : null);
			if (icon != null)
			{
				ImageIcon.gameObject.SetActive(true);
				ImageIcon.sprite = _iconAtlas.GetSprite(icon);
				ImageIcon.SetNativeSize();

				//Change icon pivot based on its sprite pivot
				if (ImageIcon.sprite != null)
				{
					// The sprite's pixel pivot divided by the scaled rect size gives a normalized
					// pivot, for example pivot (30, 60) over size (60, 120) becomes (0.5, 0.5).
					Vector2 size = _iconRectTransform.sizeDelta;
					size *= ImageIcon.pixelsPerUnit;

					Vector2 pivot = ImageIcon.sprite.pivot;
					Vector2 newPivot = new Vector2(pivot.x / size.x, pivot.y / size.y);

					_iconRectTransform.pivot = newPivot;
				}

				ImageIcon.color = isUnlocked ? Color.white : new Color(0.25f, 0.25f, 0.25f);
			}
		}

		public void SetAvailable()
		{
			ImageAddBg.gameObject.SetActive(true);
			
			if(ImageBusyTagBg!=null)ImageBusyTagBg.gameObject.SetActive(false);

			ImageIcon.sprite = null;
			ImageIcon.gameObject.SetActive(false);
			ImageStarBg.gameObject.SetActive(false);
		}

		public void ShowBusyTag(){
			if(ImageBusyTagBg!=null)ImageBusyTagBg.gameObject.SetActive(true);
			ImageIcon.color=new Color(0.25f, 0.25f, 0.25f);

			if(TextBusy!=null) TextBusy.text=TranslationService.GetTranslatedText("UI_Busy");
		}

	}
}
