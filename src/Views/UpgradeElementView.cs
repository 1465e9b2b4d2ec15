/*
 * Shows one museum upgrade in a list. Init must run first to store the click callback and the
 * sprite atlas. SetData then fills the name and icon from the upgrade's id and calls
 * UpgradElement, which refreshes the level text, the lock overlay and the buy button against the
 * museum level. UpgradElement can be called again on its own to refresh the same upgrade, and
 * OnUpgradeClicked hands this view back to the stored callback.
 */
using System;
using LORVAFEN.Models;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class UpgradeElementView : DefaultElementView
    {
        public Text TextName;
        public Text TextLevel;
        public Image ImageIcon;
        public UIButton BtnUpgrade;
        public GameObject LockedContainer;
        public UIAnimationClip UIAnimation;

        public IUserMuseumUpgrade UserMuseumUpgrade { get; protected set; }

        public bool IsVisible
        {
            get { return gameObject.activeSelf; }
        }

        private Action<UpgradeElementView> _onUpgradeClicked;
        private SpriteAtlas _spriteAtlas;

        /// <summary>
        /// Must run before SetData, which reads _spriteAtlas for the icon.
        /// </summary>
        public void Init(Action<UpgradeElementView> onUpgradeClicked, SpriteAtlas spriteAtlas)
        {
            _onUpgradeClicked = onUpgradeClicked;
            _spriteAtlas = spriteAtlas;
        }

        public void SetData(IUserMuseumUpgrade userMuseumUpgrade, int museumLevel, int index)
        {
            UserMuseumUpgrade = userMuseumUpgrade;
            // The translation key and the sprite name are built from the upgrade id: id 3 gives
            // UpgradeTitle_3 and icon_upgrade_3.
            TextName.text = TranslationService.GetTranslatedText(string.Format("UpgradeTitle_{0}", UserMuseumUpgrade.MuseumUpgradeId));
            ImageIcon.sprite = _spriteAtlas.GetSprite(string.Format("icon_upgrade_{0}", UserMuseumUpgrade.MuseumUpgradeId));
            UpgradElement(museumLevel, index);
        }

        /// <summary>
        /// Reads UserMuseumUpgrade, so SetData must have run at least once; index is not used here.
        /// </summary>
        public void UpgradElement(int museumLevel, int index)
        {
            TextLevel.text = UserMuseumUpgrade.UserLevel.ToString();

            // The upgrade is locked while the museum is below the unlock level: unlock level 5 at
            // museum level 4 locks it, and at level 5 it is open.
            bool isLocked = UserMuseumUpgrade.UnlockMuseumLevel > museumLevel;
            LockedContainer.SetActive(isLocked);

            // When NextLevel is null the button is hidden, and its cost and state are left as they
            // were.
            if (UserMuseumUpgrade.NextLevel == null)
            {
                BtnUpgrade.gameObject.SetActive(false);
            }
            else
            {
                BtnUpgrade.gameObject.SetActive(true);
                BtnUpgrade.SetCost(UserMuseumUpgrade.CostCurrency, UserMuseumUpgrade.Cost);
                // A locked upgrade still shows its cost, but on a grey button set with false.
                if (isLocked)
                {
                    BtnUpgrade.SetButtonState(false, UIConfig.UIButtonColor.Grey);
                }
                else
                {
                    BtnUpgrade.SetButtonState(true);
                }
            }
        }

        public void SetVisible(bool visible)
        {
            gameObject.SetActive(visible);
        }

        public void OnUpgradeClicked()
        {
            if (_onUpgradeClicked != null)
            {
                _onUpgradeClicked(this);
            }
        }
    }
}
