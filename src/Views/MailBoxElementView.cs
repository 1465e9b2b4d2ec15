/*
 * One mail row showing a mail's icon, title and message; a click passes the row itself, so the
 * popup can read MailId and recycle the row.
 */
using Melsatra.MailService;
using System;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class MailBoxElementView : DefaultElementView
    {
        public Image ImageIcon;
        public Text TextTitle;
        public Text TextDescription;

        public int MailId
        {
            // Returns 0 once ResetElement has cleared MailInfo, so a pooled row does not throw
            // here.
            get
            {
                if (MailInfo == null)
                {
                    return 0;
                }
                return MailInfo.MailId;
            }
        }
        public MailInfo MailInfo { get; protected set; }

        private Action<MailBoxElementView> _onClickCB;

        public void Init(MailInfo mailInfo, Action<MailBoxElementView> onElementClickedCB)
        {
            MailInfo = mailInfo;
            _onClickCB = onElementClickedCB;
            UpdateElement();
        }

        public void UpdateElement()
        {
            // Needs MailInfo set; Init assigns it just before calling here.
            TextTitle.text = MailInfo.Title;
            TextDescription.text = MailInfo.Message;
            ImageIcon.sprite = IconAtlas.GetSprite(MailInfo.DisplayIcon);
        }

        public void OnButtonClick()
        {
            if (_onClickCB != null)
            {
                _onClickCB(this);
            }
        }

        public void ResetElement()
        {
            MailInfo = null;
            TextTitle.text = TextDescription.text = string.Empty;
            ImageIcon.sprite = null;
        }
    }
}
