// Stand-in for Melsatra.MailService's result types (the maker's framework): a mail as the mailbox lists
// it (MailInfo), and what claiming one gives (MailResultInfo with its MailRewardInfo list).
using System.Collections.Generic;

namespace Melsatra.MailService
{
    public class MailInfo
    {
        public int MailId { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public string DisplayIcon { get; set; }
    }

    public class MailRewardInfo
    {
        public string RewardType { get; set; }

        public long RewardValue { get; set; }

        public string RewardIcon { get; set; }
    }

    public class MailResultInfo
    {
        public List<MailRewardInfo> RewardList = new List<MailRewardInfo>();
    }
}
