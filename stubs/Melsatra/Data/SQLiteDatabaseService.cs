// Stand-in for Melsatra.Data.SQLiteDatabaseService (the maker's framework). The user database is a file
// under Application.persistentDataPath; the shipped app database is attached beside it as "app", so
// that one connection reads config tables and reads and writes user tables. Where only its SQL text
// ships (Application.streamingAssetsPath/<appDbName>.sql), the app database is made from that text.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Melsatra.Data
{
    public class SQLiteDatabaseService : ISQLiteDatabaseService
    {
        /// <summary>The service whose connection Create() and Save() write through.</summary>
        public static SQLiteDatabaseService Current { get; private set; }

        public event Action Connected;

        public SQLiteConnection Connection { get; private set; }

        public bool IsConnected
        {
            get { return this.Connection != null; }
        }

        public void Init(string userDbName, string appDbName)
        {
            this.Disconnect();

            Directory.CreateDirectory(Application.persistentDataPath);
            this.Connection = new SQLiteConnection(Path.Combine(Application.persistentDataPath, userDbName));
            this.Connection.Execute("ATTACH DATABASE ? AS app", PrepareAppDatabase(appDbName));
            Current = this;

            if (this.Connected != null)
            {
                this.Connected();
            }
        }

        public virtual void Upgrade(IList<int> previousVersion)
        {
        }

        public void Commit()
        {
            if (this.Connection != null && this.Connection.IsInTransaction)
            {
                this.Connection.Commit();
            }
        }

        public void Disconnect()
        {
            if (this.Connection == null)
            {
                return;
            }

            this.Commit();
            this.Connection.Close();
            this.Connection = null;
            if (Current == this)
            {
                Current = null;
            }
        }

        private static string PrepareAppDatabase(string appDbName)
        {
            string shipped = Path.Combine(Application.streamingAssetsPath, appDbName);
            if (File.Exists(shipped))
            {
                return shipped;
            }

            string sqlPath = shipped + ".sql";
            string built = Path.Combine(Application.persistentDataPath, appDbName);
            if (!File.Exists(sqlPath))
            {
                throw new FileNotFoundException("The game data is missing", sqlPath);
            }

            if (!File.Exists(built) || File.GetLastWriteTimeUtc(built) < File.GetLastWriteTimeUtc(sqlPath))
            {
                File.Delete(built);
                using (SQLiteConnection app = new SQLiteConnection(built))
                {
                    app.RunInTransaction(() => SQLitePCL.raw.sqlite3_exec(app.Handle, File.ReadAllText(sqlPath)));
                }
            }

            return built;
        }
    }
}
