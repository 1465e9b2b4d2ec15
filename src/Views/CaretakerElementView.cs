/*
 * Shows one caretaker row for a slot: avatar cell, translated name, title colour from the slot
 * type's job icon config, appoint or unappoint button, up to two skill widgets, and a divider
 * mirrored by row index. Init must run before SetData, because the skill lookup uses the
 * controller that Init stores. OnButtonClick and OnInfoClick forward the row to the assigned
 * callbacks.
 */
using System;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
	public class CaretakerElementView : DefaultElementView
	{
		/// <summary>
		/// Number of skill widget sets. The switch in SetData maps index 0 and index 1 to the
		/// numbered fields.
		/// </summary>
		public const int MaxSkillCount = 2;

        public LORVAFEN.UI.AvatarCell AvatarCell;
        public Text TextTitle;
		public Image ImageSkillBg1;
		public Image ImageSkillBg2;
		public Image ImageSkillIcon1;
		public Image ImageSkillIcon2;
		public Text TextSkillAmount1;
		public Text TextSkillAmount2;
		public Image ImageTitleBg;
		public Button BtnAppoint;
		public Button BtnUnappoint;
		public Transform Divider;

		private GameObject _divider;
		private string _slotType;

		public UIAnimationClip UIAnimation;

		private ICaretakerSkillController CaretakerSkillController { get; set; }

		#region Callbacks
		public Action<CaretakerElementView> OnClickCB { get; set; }
		public Action<CaretakerElementView> OnInfoClickCB { get; set; }
		#endregion

		#region Public Properties
		public LORVAFEN.Models.IUserCaretaker UserCaretaker { get; protected set; }
		#endregion

		public void Init(LORVAFEN.Controllers.ICaretakerSkillController caretakerSkillController)
		{
			this.CaretakerSkillController = caretakerSkillController;

			// Passes the inherited IconAtlas and TranslationService on to the avatar cell.
			AvatarCell.Init(IconAtlas, TranslationService);
		}

		public void SetData(LORVAFEN.Models.IUserCaretaker userCaretaker, string slotType, bool isEquipped, int index)
		{
            this.UserCaretaker = userCaretaker;
			this._slotType = slotType;
			// With a null caretaker, every widget keeps its previous content and only the divider
			// is updated.
			if(this.UserCaretaker != null)
			{
                this.AvatarCell.SetData(new CellContainer(UserCaretaker), LORVAFEN.UI.AvatarCell.ModeEnum.Position, null);
                // Name key built from the id, e.g. id 12 gives "Character_12".
                this.TextTitle.text = TranslationService.GetTranslatedText(string.Format("Character_{0}", UserCaretaker.CaretakerId));

				// A null config leaves the title colour unchanged.
				var jobCfg = UIConfig.GetJobIconConfig(this._slotType);
				if (jobCfg != null)
					this.ImageTitleBg.color = jobCfg.ColorBase;

				// Exactly one of the two buttons is shown, depending on isEquipped.
				this.BtnUnappoint.gameObject.SetActive(isEquipped);
				this.BtnAppoint.gameObject.SetActive(!isEquipped);

				// skill
				for(int i = 0 ;i < MaxSkillCount; i++)
				{
					Image imageSkillIcon = null;
					Text textSkillAmount = null;
					Image imageSkillBg = null;
					switch(i)
					{
						case 0:
						imageSkillBg = ImageSkillBg1; 
						imageSkillIcon = ImageSkillIcon1;
						textSkillAmount = TextSkillAmount1;
						break;
						case 1:
						imageSkillBg = ImageSkillBg2;
						imageSkillIcon = ImageSkillIcon2;
						textSkillAmount = TextSkillAmount2;
						break;
					}

					// Skill slots beyond the caretaker's skill list are hidden and their text is
					// cleared.
					if (i < userCaretaker.CaretakerSkillList.Count)
					{
						var userCaretakerSkill = CaretakerSkillController.GetUserCaretakerSkill(userCaretaker.CaretakerSkillList[i]);
						if (userCaretakerSkill != null)
						{
							imageSkillBg.gameObject.SetActive(true);
							imageSkillIcon.sprite = this.IconAtlas.GetSprite(string.Format("icon_skilltype_{0}_small", userCaretakerSkill.SkillType));

							imageSkillIcon.gameObject.SetActive(true);
							imageSkillIcon.SetNativeSize();
							// Skills at user level 0 are tinted grey.
							imageSkillIcon.color = (userCaretakerSkill.UserLevel == 0) ? new Color(0.5f, 0.5f, 0.5f) : Color.white;

							// Shows "--" for the ExploreLocationId type or a zero value. Otherwise
							// the value is shown as a percentage, e.g. 0.25 becomes "25%".
							if (userCaretakerSkill.SkillType == CaretakerSkillType.ExploreLocationId || userCaretakerSkill.SkillValue == 0) { // special character (skillType = 6)
								textSkillAmount.text = "--";
							} else {
								textSkillAmount.text = string.Format("{0}%", (userCaretakerSkill.SkillValue * 100f));
							}
						} else {
							// Only logs. The slot's widgets keep whatever they showed for earlier
							// data.
							Debug.LogError(string.Format("user caretaker skill is null: caretaker: {0}, skillId: {1}", userCaretaker.CaretakerId, userCaretaker.CaretakerSkillList[i]));
						}
					}
					else
					{
						imageSkillBg.gameObject.SetActive(false);
						imageSkillIcon.gameObject.SetActive(false);
						textSkillAmount.text = string.Empty;
					}
				}
			}

			// Even indices keep the divider's x scale at 1 and odd indices flip it to -1, so index
			// 3 is mirrored.
			Divider.localScale = new Vector3(index % 2 == 0 ? 1 : -1, 1, 1);
		}

		public void SetVisibility(bool isVisible)
		{
			this.gameObject.SetActive(isVisible);
		}

		public void OnButtonClick()
		{
			// Clicks are dropped when no callback is assigned.
			if(this.OnClickCB != null)
				this.OnClickCB(this);
		}

		public void OnInfoClick()
		{
			if(this.OnInfoClickCB != null)
				this.OnInfoClickCB(this);
		}

		/// <summary>
		/// Same adapter as the collection view's, except that CanUnlock is a constant true with no
		/// setter.
		/// </summary>
		struct CellContainer : IAvatarCellData
		{
            private LORVAFEN.Models.IUserCaretaker _userCaretaker;

			public CellContainer(LORVAFEN.Models.IUserCaretaker userCaretaker)
			{
                _userCaretaker = userCaretaker;
			}

            public int CaretakerId { get { return _userCaretaker.CaretakerId; } }
            public string Icon { get { return _userCaretaker.Icon; } }
            public bool IsUnlocked { get { return _userCaretaker.IsOwned; } }
            public int Rarity { get { return _userCaretaker.Rarity; } }
            public string Type1 { get { return _userCaretaker.Type1; } }
            public string Type2 { get { return _userCaretaker.Type2; } }
            public long UnlockCost { get { return 0; } }
            public int CharacterSlotId { get { return 0; } }
			public bool IsNew { get { return _userCaretaker.IsNew; } }
			public bool CanUnlock { get { return true; } }
		}
	}
}
