/*
 * Observable contract listing invite reward ids and returning the player's reward record for each
 * id.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public interface IFacebookInviteService : INotifyPropertyChanged
    {
        List<int> GetFacebookInviteRewardIdList();
        UserFacebookInviteReward GetUserFacebookInviteReward(int id);
    }
}
