/*
 * The contract that AchievementController fulfils for achievement progress and display.
 */
namespace LORVAFEN.Controllers
{
    public interface IAchievementController
    {
        void UpdateAchievementAmount(int achievementType, int amount);
        void ShowAchievements();
    }
}
