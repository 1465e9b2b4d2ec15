/*
 * Grants Facebook invite rewards and exposes the reward records held by the invite service.
 * ClaimInviteReward reads the reward's type and value, routes caretakers to the caretaker
 * controller and currencies to the user data service, then flags the record as claimed and saves
 * it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Controllers;
using LORVAFEN.Enums;
using LORVAFEN.Models;
using LORVAFEN.Service;
using Melsatra.Data;
using UnityEngine;

namespace LORVAFEN.Controllers
{
    public class FacebookInviteController : Disposable, IFacebookInviteController
    {
        public FacebookInviteController(IFacebookInviteService facebookInviteService, IUserDataService userDataService, ICaretakerController caretakerController)
        {
            FacebookInviteService = facebookInviteService;
            UserDataService = userDataService;
            CaretakerController = caretakerController;
        }

        private ICaretakerController CaretakerController { get; set; }
        
        private IFacebookInviteService FacebookInviteService { get; set; }

        private IUserDataService UserDataService { get; set; }

        public void ClaimInviteReward(int id)
        {
            var userInviteReward = FacebookInviteService.GetUserFacebookInviteReward(id);
            // An unknown id does nothing. The reward is granted whatever IsClaimed already holds;
            // the flag is only set afterwards.
            if (userInviteReward != null)
            {
                var rewardType = userInviteReward.FacebookInviteReward.RewardType;
                var rewardValue = userInviteReward.FacebookInviteReward.RewardValue;

                switch (rewardType)
                {
                    case "Caretaker":
                        // RewardValue is cast to int to serve as the caretaker id.
                        CaretakerController.UnlockCaretaker((int)rewardValue);
                        break;

                    case "Gem":
                    case "Coin":
                    case "Cash":
                        // The same string that matched the case is converted into the Currency
                        // value to credit.
                        UserDataService.GainCurrency(Common.GetCurrencyByString(rewardType), rewardValue);
                        break;
                }

                // Reward types not listed in the switch grant nothing but are still marked claimed
                // here.
                userInviteReward.IsClaimed = true;
                userInviteReward.Save();
            }
        }

        public IUserFacebookInviteReward GetUserFacebookInviteReward(int id)
        {
            return FacebookInviteService.GetUserFacebookInviteReward(id);
        }

        public List<int> GetFacebookInviteRewardIdList()
        {
            return FacebookInviteService.GetFacebookInviteRewardIdList();
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
