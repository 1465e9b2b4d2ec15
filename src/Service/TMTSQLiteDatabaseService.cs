/*
 * Extends the SQLite database service so that each upgrade also creates the game's per-user
 * tables, inside one transaction after the base upgrade has run.
 */
using Melsatra.Data;
using Melsatra.Utils;
using Melsatra.Context;
using UnityEngine;
using SQLite4Unity3d;
using System.Collections;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public class TMTSQLiteDatabaseService : SQLiteDatabaseService
    {
        public TMTSQLiteDatabaseService() { }

		/// <summary>
		/// The previous version list is passed only to the base upgrade; the table calls here run
		/// the same way whatever version is upgraded from.
		/// </summary>
		public override void Upgrade(System.Collections.Generic.IList<int> previousVersion)
		{
			// The base upgrade runs before the transaction is opened, so its work is not part of
			// this transaction.
			base.Upgrade(previousVersion);

			this.Connection.BeginTransaction();
			// In sqlite-net, on which SQLite4Unity3d is built, CreateTable creates a missing table
			// and otherwise adds columns for new properties, so existing tables keep their rows.
			this.Connection.CreateTable<UserData>();
			this.Connection.CreateTable<UserMuseumUpgrade>();
			this.Connection.CreateTable<UserMapArtifact>();
			this.Connection.CreateTable<UserMapDecoration>();
			this.Connection.CreateTable<UserArtifact>();
			this.Connection.CreateTable<UserDecoration>();
			this.Connection.CreateTable<UserMapTrend>();
			this.Connection.CreateTable<UserAuction>();
			this.Connection.CreateTable<UserAuctionPoolItem>();
			this.Connection.CreateTable<UserMapDecoConfig>();
			this.Connection.CreateTable<UserCaretaker>();
			this.Connection.CreateTable<UserCaretakerSlot>();
			this.Connection.CreateTable<UserPresent>();
			this.Connection.CreateTable<UserRequest>();
			this.Connection.CreateTable<UserNpc>();
			this.Connection.CreateTable<UserThief>();
			this.Connection.CreateTable<UserIapStore>();
			this.Connection.CreateTable<UserStat>();
			this.Connection.CreateTable<UserDeliverRequest>();
			this.Connection.CreateTable<UserGacha>();
			this.Connection.CreateTable<UserChallenge>();
			this.Connection.CreateTable<UserChallengePage>();
			this.Connection.CreateTable<UserAuctionRigging>();
            this.Connection.CreateTable<UserCaretakerSkill>();
            this.Connection.CreateTable<UserAchievement>();
            this.Connection.CreateTable<UserAchievementType>();
            this.Connection.CreateTable<UserFacebookInviteReward>();
			// Commit applies all the table creations together instead of one commit per table.
			this.Connection.Commit();
		}
    }
}
