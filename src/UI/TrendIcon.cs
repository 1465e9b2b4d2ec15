/*
 * Shows a trend badge. A null or empty trend hides Container; otherwise the trend's UIConfig entry
 * supplies the small icon, its color and the background color. An unknown trend logs an error and
 * stays visible with its previous look.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class TrendIcon : MonoBehaviour
    {
        public GameObject Container;
        public Image ImageBg;
        public Image ImageIcon;
        public UIConfig UIConfigPrefab;

        public void SetTrend(string trend)
        {
            if (string.IsNullOrEmpty(trend))
            {
                Container.SetActive(false);
                return;
            }
            Container.SetActive(true);
            var config = UIConfigPrefab.GetTrendIconConfig(trend);
            if (config != null)
            {
                ImageIcon.sprite = config.IconSmall;
                ImageIcon.color = config.ColorSmallIcon;
                ImageBg.color = config.ColorBase;
            }
            else
            {
                Debug.LogError(string.Format("Error: trend config not found in UIConfig: {0}", trend));
            }
        }
    }
}
