// Stand-in for Melsatra.MailService.MailService (the maker's framework): there is no mail server. Mails
// are rows of the table melsatra_mail on the SQLite connection the game passes to Init, one reward per
// mail (when the game reconnects that database, as its cloud save does, the rows are read through the new
// connection); every result is computed from those rows, and callbacks run at once. Nothing but a test puts a
// mail there, through the stand-in-only AddMail.
using System;
using System.Collections.Generic;

namespace Melsatra.MailService
{
    public class MailService : IMailService
    {
        private static MailService instance;

        private SQLiteConnection connection;
        private string userName;
        private string gameName;

        // The connection the game's database has now: a cloud save closes it and opens a new one.
        private SQLiteConnection Connection
        {
            get { return Melsatra.Data.SQLiteDatabaseService.Current != null ? Melsatra.Data.SQLiteDatabaseService.Current.Connection : this.connection; }
        }

        public static MailService Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MailService();
                }

                return instance;
            }
        }

        public void Init(SQLiteConnection connection, string userName, string gameName, Action<bool> cb)
        {
            this.connection = connection;
            this.userName = userName;
            this.gameName = gameName;
            if (connection != null)
            {
                connection.CreateTable<MailRow>();
            }

            if (cb != null)
            {
                cb(connection != null);
            }
        }

        /// <summary>This user's mails, oldest first.</summary>
        public void GetMailList(Action<List<MailInfo>> cb, bool forceRefresh = false)
        {
            List<MailInfo> mails = new List<MailInfo>();
            if (this.connection != null)
            {
                foreach (MailRow row in this.Connection.Query<MailRow>(
                    "SELECT * FROM melsatra_mail WHERE UserName = ? AND GameName = ? ORDER BY MailId", this.userName, this.gameName))
                {
                    mails.Add(new MailInfo { MailId = row.MailId, Title = row.Title, Message = row.Message, DisplayIcon = row.DisplayIcon });
                }
            }

            if (cb != null)
            {
                cb(mails);
            }
        }

        /// <summary>Claims the mail: its row is deleted and its reward returned; null when it is not there.</summary>
        public void RemoveMail(int mailId, Action<MailResultInfo> cb)
        {
            MailResultInfo result = null;
            MailRow row = this.FindRow(mailId);
            if (row != null)
            {
                this.Connection.Delete<MailRow>(row.MailId);
                result = new MailResultInfo();
                if (!string.IsNullOrEmpty(row.RewardType))
                {
                    result.RewardList.Add(new MailRewardInfo { RewardType = row.RewardType, RewardValue = row.RewardValue, RewardIcon = row.RewardIcon });
                }
            }

            if (cb != null)
            {
                cb(result);
            }
        }

        /// <summary>Stand-in only (tests): puts a mail for the user given to Init; returns its MailId.</summary>
        public int AddMail(string title, string message, string displayIcon, string rewardType, long rewardValue, string rewardIcon = "")
        {
            if (this.connection == null)
            {
                throw new InvalidOperationException("MailService.Init has not been called");
            }

            MailRow row = new MailRow
            {
                UserName = this.userName,
                GameName = this.gameName,
                Title = title,
                Message = message,
                DisplayIcon = displayIcon,
                RewardType = rewardType,
                RewardValue = rewardValue,
                RewardIcon = rewardIcon
            };
            this.Connection.Insert(row);
            return row.MailId;
        }

        // Dropped by UnityEngine.EnginePlayer.Reset (StandInReset.cs): the next Instance starts uninitialised.
        internal static void ResetInstance()
        {
            instance = null;
        }

        private MailRow FindRow(int mailId)
        {
            if (this.connection == null)
            {
                return null;
            }

            List<MailRow> rows = this.Connection.Query<MailRow>(
                "SELECT * FROM melsatra_mail WHERE MailId = ? AND UserName = ? AND GameName = ?", mailId, this.userName, this.gameName);
            return rows.Count > 0 ? rows[0] : null;
        }

        [Table("melsatra_mail")]
        private class MailRow
        {
            [PrimaryKey, AutoIncrement]
            public int MailId { get; set; }

            public string UserName { get; set; }

            public string GameName { get; set; }

            public string Title { get; set; }

            public string Message { get; set; }

            public string DisplayIcon { get; set; }

            public string RewardType { get; set; }

            public long RewardValue { get; set; }

            public string RewardIcon { get; set; }
        }
    }
}
