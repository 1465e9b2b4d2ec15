/*
 * Writes a current / total count across three texts. At or past the total, the whole count appears
 * in green over the completed background. Otherwise the current value appears in red and " /
 * total" in white.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LORVAFEN.UI;
namespace LORVAFEN.UI
{
    public class CollectProgressContainer : MonoBehaviour
    {
        public Text TextRedValue;
        public Text TextGreenValue;
        public Text TextWhiteValue;
        public Image ImageCompletedBg;

        public void SetProgress(int current, int total)
        {
            // For 5 and 5, green reads "5 / 5". For 3 and 5, red reads "3" and white reads " / 5".
            // A current of 0 with a total of 0 counts as complete.
            if (current >= total)
            {
                ImageCompletedBg.gameObject.SetActive(true);
                TextRedValue.text = string.Empty;
                TextWhiteValue.text = string.Empty;
                TextGreenValue.text = string.Format("{0} / {1}", current, total);
            }
            else
            {
                ImageCompletedBg.gameObject.SetActive(false);
                TextRedValue.text = current.ToString();
                TextGreenValue.text = string.Empty;
                TextWhiteValue.text = string.Format(" / {0}", total);
            }
        }
    }
}
