/*
 * Lookup contract for achievements by id, the player's achievement and achievement type records,
 * and the full list of player achievements.
 */
using System.Collections.Generic;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public interface IAchievementService
    {
        Achievement GetAchievement(int achievementId);
        UserAchievement GetUserAchievement(int achievementId);
        UserAchievementType GetUserAchievementType(int achievementTypeId);
        List<UserAchievement> GetUserAchievementList();
    }
}
