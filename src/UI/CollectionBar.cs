/*
 * Sets a collection bar's name, amount text and star visibility. It also restyles the background
 * and star frame from the named entries in the UIConfig prefab.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class CollectionBar : MonoBehaviour
    {
        public UIConfig UIConfigPrefab;
        public Text TextName;
        public Text TextNumber;
        public Image ImageBarBg;
        public Image ImageStarFrame;
        public Image ImageStarFill;

        public void SetName(string name)
        {
            TextName.text = name;
        }

        public void SetAmountText(string text)
        {
            TextNumber.text = text;
        }

        public void SetStarShow(bool isShow, bool isFilled)
        {
            ImageStarFrame.gameObject.SetActive(isShow);
            // The fill is set independently of the frame, so isFilled true with isShow false still
            // shows the fill.
            ImageStarFill.gameObject.SetActive(isFilled);
        }

        public void SetStyle(string styleName)
        {
            if (UIConfigPrefab != null)
            {
                foreach(var config in UIConfigPrefab.CollectionBarConfigArray)
                {
                    // The first entry with a matching name wins. With no match, or with no prefab
                    // assigned, the current style stays unchanged.
                    if (styleName == config.Name)
                    {
                        ImageBarBg.sprite = config.ImageBarBg;
                        ImageBarBg.color = config.ColorBarBg;
                        ImageStarFrame.sprite = config.ImageStarFrame;
                        break;
                    }
                }
            }
        }
    }
}
