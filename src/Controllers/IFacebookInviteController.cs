/*
 * Declares Facebook invite rewards: listing reward ids, reading one reward by id, and claiming it.
 */
using System.Collections.Generic;
using LORVAFEN.Models;

namespace LORVAFEN.Controllers
{
    public interface IFacebookInviteController
    {
        List<int> GetFacebookInviteRewardIdList();
        IUserFacebookInviteReward GetUserFacebookInviteReward(int id);
        void ClaimInviteReward(int id);
    }
}
