/*
 * Declares gacha calls: reading a user's gacha, drawing an item, and managing cooldowns.
 */
using LORVAFEN.Models;

namespace LORVAFEN.Controllers
{
    public interface IGachaController
    {
        IUserGacha GetUserGacha(int gachaId);
        IGachaItem Gacha(int gachaId);
        void SetGachaToCooldown(int gachaId);
        void ResetGachaCooldowns();
    }
}
