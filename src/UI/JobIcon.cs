/*
 * Shows a job's icon and colors on a badge. SetJob hides the whole container for a null or empty
 * job. Otherwise it looks the job up in the assigned UIConfig and applies the config's sprite,
 * base color and, if a frame image is set, its frame color.
 */
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class JobIcon : MonoBehaviour
    {
        public GameObject Container;
        public Image ImageFrameBg;
        public Image ImageBg;
        public Image ImageIcon;
        public UIConfig UIConfigPrefab;

        public JobIcon()
        {
        }

        public void SetJob(string job)
        {
            // An empty job returns before the config lookup, so no error is logged for it.
            if (job == null || job.Length == 0)
            {
                Container.SetActive(false);
                return;
            }
            Container.SetActive(true);
            var config = UIConfigPrefab.GetJobIconConfig(job);
            if (config != null)
            {
                ImageIcon.sprite = config.Icon;
                ImageIcon.SetNativeSize();
                ImageBg.color = config.ColorBase;
                if (ImageFrameBg != null)
                {
                    ImageFrameBg.color = config.ColorFrame;
                }
            }
            else
            {
                // When the lookup fails the container still becomes visible, keeping whatever
                // sprite and colors it had before.
                Debug.LogError(string.Format("Error: job config not found in UIConfig: {0}", job));
            }
        }
    }
}
