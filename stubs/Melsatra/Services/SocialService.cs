// Stand-in for Melsatra.Services.SocialService (the maker's framework): the Google Play / Game Center
// sign-in and achievements. There is no platform service: Init signs in the local player at once and
// reports success, SignOut signs out; reported achievements are logged and kept here, the achievement
// screen is only logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Melsatra.Services
{
    public class SocialService
    {
        private bool signedIn;
        private readonly Dictionary<string, double> reportedAchievements = new Dictionary<string, double>();

        /// <summary>Stand-in only: the progress (percent) last reported for each platform achievement id.</summary>
        public IReadOnlyDictionary<string, double> ReportedAchievements
        {
            get { return this.reportedAchievements; }
        }

        /// <summary>Stand-in only: how many times the achievement screen was asked for.</summary>
        public int ShowAchievementsCount { get; private set; }

        public bool IsSignedIn
        {
            get { return this.signedIn; }
        }

        public bool CanInitAtBegin()
        {
            return true;
        }

        public void Init(Action<bool> cb)
        {
            this.signedIn = true;
            if (cb != null)
            {
                cb(this.signedIn);
            }
        }

        public void SignOut(Action<bool> cb)
        {
            this.signedIn = false;
            Debug.Log("SocialService (stand-in): signed out");
            if (cb != null)
            {
                cb(true);
            }
        }

        public void ReportAchievement(string achievementId, double progress)
        {
            if (!this.signedIn)
            {
                Debug.Log("SocialService (stand-in): not signed in, achievement " + achievementId + " not reported");
                return;
            }
            this.reportedAchievements[achievementId] = progress;
            Debug.Log("SocialService (stand-in): achievement " + achievementId + " reported at " + progress + "%");
        }

        public void ShowAchievements()
        {
            this.ShowAchievementsCount++;
            Debug.Log("SocialService (stand-in): show achievements (no platform screen)");
        }
    }
}
