/*
 * Shows one job's name, amount and colour-coded icon, and reports info and close clicks through
 * callbacks. Each callback receives this bar, so one handler can serve many bars.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LORVAFEN.Service;
using LORVAFEN.Models;

namespace LORVAFEN.UI
{
    public class JobBar : MonoBehaviour
    {
        public Image ImageIcon;
        public Image ImageHighlightBg;
        public Image ImageBg;
        public Text TextNumber;
        public Text TextStatType;
        public Text TextJob;
        public Button BtnInfo;
        public Button BtnClose;

        public UIConfig UIConfig;

        public System.Action<JobBar> OnBtnInfoClickCb { get; set; }
        public System.Action<JobBar> OnBtnInfoCloseClickCb { get; set; }

        private ICaretakerService CaretakerService { get; set; }
        public string JobType { get; protected set; }

        public void SetAmountText(string text)
        {
            TextNumber.text = text;
        }

        public void SetJobType(string job)
        {
            JobType = job;
            // The job string is shown as the label unchanged and is also used as the config key.
            TextJob.text = JobType;

            UIConfig.JobIconConfig jobIconConfig = UIConfig.GetJobIconConfig(JobType);
            // For an unknown job only the label changes. The colours and icon keep their previous
            // values.
            if (jobIconConfig != null)
            {
                ImageBg.color = jobIconConfig.ColorBase;
                ImageHighlightBg.color = jobIconConfig.ColorHighlight;
                ImageIcon.sprite = jobIconConfig.Icon;
                ImageIcon.SetNativeSize();
            }
        }

        public void OnInfoClicked()
        {
            // Without a callback the click is ignored.
            if (OnBtnInfoClickCb != null)
            {
                OnBtnInfoClickCb (this);
            }
        }

        public void OnInfoCloseClicked()
        {
            if (OnBtnInfoCloseClickCb != null)
            {
                OnBtnInfoCloseClickCb (this);
            }
        }
    }
}
