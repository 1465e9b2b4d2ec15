/*
 * Shows one page tab of a challenge. SetData sets the page number and whether the tab is visible.
 * SetSelected shows the selected background and raises the label and tick. SetFinished swaps the
 * sprites and replaces the number with a tick.
 */
using UnityEngine;
using UnityEngine.UI;
using LORVAFEN;
using LORVAFEN.UI;

namespace LORVAFEN.UI
{
    public class ChallengeTab : MonoBehaviour
    {
        public Image ImageBg;
        public Image ImageTailBg;
        public Image ImageSelectedBg;
        public Text TextPageNumber;
        public Image ImageTickIcon;

        [Header("Config Sprites")]
        public Sprite SpriteImageBg;
        public Sprite SpriteImageTailBg;
        public Sprite SpriteSelectedBg;
        public Sprite SpriteSelectedTailBg;

        public int PageNumber { get; protected set; }

        public void SetData(int pageNumber)
        {
            PageNumber = pageNumber;
            TextPageNumber.text = PageNumber.ToString();
            // A page number of 0 or below hides the tab.
            gameObject.SetActive(PageNumber > 0);
        }

        public void SetSelected(bool isSelected)
        {
            ImageSelectedBg.gameObject.SetActive(isSelected);
            // Selecting raises both the number and the tick by 5 units: the number moves from 15
            // to 20 and the tick from 10 to 15.
            TextPageNumber.rectTransform.localPosition = new Vector3(0, isSelected ? 20f : 15f, 0);
            ImageTickIcon.rectTransform.localPosition = new Vector3(0, isSelected ? 15f : 10f, 0);
        }

        public void SetFinished(bool isCompleted)
        {
            // A finished tab uses the selected sprite for both its background and its selected
            // background, so it looks the same whether or not it is selected.
            ImageBg.sprite = isCompleted ? SpriteSelectedBg : SpriteImageBg;
            ImageSelectedBg.sprite = isCompleted ? SpriteSelectedBg : SpriteImageBg;
            ImageTailBg.sprite = isCompleted ? SpriteSelectedTailBg : SpriteImageTailBg;
            ImageTickIcon.gameObject.SetActive(isCompleted);
            TextPageNumber.gameObject.SetActive(!isCompleted);
        }
    }
}
