/*
 * A cell that shows one present and can be toggled as selected. Init must supply the sprite atlas
 * before SetData loads the icon from it. SetData stores the present, picks a frame sprite by
 * rarity and clears the selection. Clicks toggle a tick mark and report the cell to OnClickCB
 * unless the cell is locked or not selectable. SetLocked also shows a blocker image, whereas the
 * lock flag passed to SetData only affects click handling.
 */
using System;
using LORVAFEN.Models;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class PresentCell : MonoBehaviour
    {
        public Image ImageFrame;
        public Image ImageIcon;
        public Image ImageTick;
        public Image ImageBlocker;

        [Header("Frame Image Sprites")]
        public Sprite SpriteFrameGold;
        public Sprite SpriteFrameSilver;
        public Sprite SpriteFrameBronze;

        public Action<PresentCell> OnClickCB { get; set; }
        public IUserPresent UserPresent { get; protected set; }
        SpriteAtlas _iconAtlas;
        bool _isLocked;
        bool _canSelect;

        public bool IsSelected { get; protected set; }

        public void Init(SpriteAtlas iconAtlas)
        {
            _iconAtlas = iconAtlas;
        }

        public void SetData(IUserPresent userPresent, bool isLocked = false, bool canSelect = true)
        {
            UserPresent = userPresent;
            _isLocked = isLocked;
            _canSelect = canSelect;

            if (UserPresent != null)
            {
                SetSprite(UserPresent.Icon);
                // Rarity 3 gets the gold frame and 2 gets silver; any other value, such as 1, 0 or
                // 4, falls to bronze.
                switch (UserPresent.Rarity)
                {
                    case 3:
                        ImageFrame.sprite = SpriteFrameGold;
                        break;
                    case 2:
                        ImageFrame.sprite = SpriteFrameSilver;
                        break;
                    default:
                        ImageFrame.sprite = SpriteFrameBronze;
                        break;
                }
                IsSelected = false;
            }
            else
            {
                SetSprite(null);
            }
        }

        public void SetSprite(string name)
        {
            if (name != null)
            {
                // Needs Init to have run first. If the atlas has no such sprite, the icon's active
                // state and the selection are left as they were.
                ImageIcon.sprite = _iconAtlas.GetSprite(name);
                if (ImageIcon.sprite != null)
                {
                    ImageIcon.gameObject.SetActive(true);
                    SetSelection(false);
                }
            }
            else
            {
                // A null name clears the selection flag and hides the icon image.
                IsSelected = false;
                ImageIcon.sprite = null;
                ImageIcon.gameObject.SetActive(false);
            }
        }

        public void SetSelection(bool isSelected)
        {
            IsSelected = isSelected;
            ImageTick.gameObject.SetActive(IsSelected);
        }

        public void OnClicked()
        {
            // Locked or non-selectable cells ignore clicks, so their selection never changes here
            // and the callback never fires.
            if (_isLocked || !_canSelect)
            {
                return;
            }

            SetSelection(!IsSelected);
            if (OnClickCB != null)
            {
                OnClickCB(this);
            }
        }

        public void SetLocked(bool isLocked)
        {
            _isLocked = isLocked;
            ImageBlocker.gameObject.SetActive(_isLocked);
        }
    }
}
