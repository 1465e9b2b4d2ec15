using System;
using System.Linq;
using Melsatra.Data;
using Melsatra.Services;
using LORVAFEN.Models;
using LORVAFEN.Service;
using UnityEngine;

namespace LORVAFEN.Controllers {
    public class AchievementController : IAchievementController {
        #region Constructors
        public AchievementController (SocialService socialService, IAchievementService achievementService) {
            SocialService = socialService;
            AchievementService = achievementService;
        }
        #endregion

        #region Properties, Indexers
        private SocialService SocialService { get; set; }
        private IAchievementService AchievementService { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Adds the amount to an achievement type (accumulative types) or keeps the highest amount (the others),
        /// and marks the achievements of that type whose needed amount is reached as gained.
        /// </summary>
        public void UpdateAchievementAmount (int achievementType, int amount) {
            var userAchievementType = AchievementService.GetUserAchievementType (achievementType);
            if (userAchievementType == null || userAchievementType.AchievementType == null) {
                Debug.LogWarning (string.Format ("achievement type not found: {0}", achievementType));
                return;
            }

            long newAmount = userAchievementType.AchievementType.IsAccumulative
                ? userAchievementType.Amount + amount
                : Math.Max (userAchievementType.Amount, amount);
            if (newAmount != userAchievementType.Amount) {
                userAchievementType.Amount = newAmount;
                userAchievementType.Save ();
            }

            var userAchievementList = AchievementService.GetUserAchievementList ()
                .Where (x => x.Achievement != null && x.Achievement.AchievementTypeId == achievementType)
                .OrderBy (x => x.Achievement.Sequence)
                .ThenBy (x => x.Achievement.NeededAmount)
                .ToList ();

            userAchievementType.CurrentTargetAchievement = null;
            foreach (var userAchievement in userAchievementList) {
                if (!userAchievement.IsGainedAchievement && userAchievementType.Amount >= userAchievement.Achievement.NeededAmount) {
                    userAchievement.IsGainedAchievement = true;
                    userAchievement.Save ();
                    ReportAchievement (userAchievement.Achievement);
                }

                if (!userAchievement.IsGainedAchievement && userAchievementType.CurrentTargetAchievement == null) {
                    userAchievementType.CurrentTargetAchievement = userAchievement;
                }
            }
        }

        public void ShowAchievements () {
            if (SocialService != null) {
                SocialService.ShowAchievements ();
            }
        }

        private void ReportAchievement (Achievement achievement) {
#if UNITY_IOS
            string platformAchievementId = achievement.AppleAchievementId;
#else
            string platformAchievementId = achievement.GoogleAchievementId;
#endif
            if (SocialService != null && !string.IsNullOrEmpty (platformAchievementId)) {
                SocialService.ReportAchievement (platformAchievementId, 100.0);
            }
        }
        #endregion
    }
}
