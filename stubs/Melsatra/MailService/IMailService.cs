// Stand-in for Melsatra.MailService.IMailService (the maker's framework): the player's mailbox as the
// game's views see it. RemoveMail claims a mail: it is removed and its rewards come back.
using System;
using System.Collections.Generic;

namespace Melsatra.MailService
{
    public interface IMailService
    {
        void GetMailList(Action<List<MailInfo>> cb, bool forceRefresh = false);

        void RemoveMail(int mailId, Action<MailResultInfo> cb);
    }
}
