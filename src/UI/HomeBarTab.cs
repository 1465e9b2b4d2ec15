/*
 * Holds one bar tab's images and its hidden and selected state. HomeBar reads that state to ignore
 * clicks and sets it to swap the icons and shift the tab's content.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class HomeBarTab : MonoBehaviour
    {
        public HomeBar.TabType TabType;
        public Image ImageNormalBg;
        public Image ImageSelectedBg;
        public Image ImageIcon;
        public Image ImageHiddenIcon;
        public Transform Container;
        public NotifyIcon NotifyIcon;

        public bool IsHidden { get; protected set; }
        public bool IsSelected { get; protected set; }

        public void Awake()
        {
            // The notify icon starts inactive whatever its state in the scene.
            NotifyIcon.gameObject.SetActive(false);
        }

        public void SetHidden(bool isHidden)
        {
            IsHidden = isHidden;
            ImageIcon.gameObject.SetActive(!IsHidden);
            ImageHiddenIcon.gameObject.SetActive(IsHidden);
            // Hiding a tab disables only the notify icon's image, not its GameObject's active
            // state.
            NotifyIcon.ImageIcon.enabled = !IsHidden;
        }

        public void SetSelected(bool isSelected)
        {
            IsSelected = isSelected;
            ImageSelectedBg.gameObject.SetActive(isSelected);
            // An unselected tab's content sits 8 units lower than a selected one.
            Container.transform.localPosition = new Vector3(0f, isSelected ? 0 : -8, 0f);
        }
    }
}
