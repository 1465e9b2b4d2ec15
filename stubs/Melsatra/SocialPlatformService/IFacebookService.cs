// Stand-in for Melsatra.SocialPlatformService.IFacebookService (the maker's framework): the Facebook
// service as the game's FacebookManager uses it; the game's own FacebookService implements it.
using System;
using System.Collections.Generic;

namespace Melsatra.SocialPlatformService
{
    public interface IFacebookService
    {
        bool IsLoggedIn { get; }

        int AcceptedInviteCount { get; }

        void Init(string gameCode, Action<bool> cb);

        void Login(Action<bool> cb);

        void Logout(Action<bool> cb);

        void SharePost(string link, Action<bool> cb);

        void InviteFriend(string title, string message, Action<bool> cb = null);

        void CheckInviteSuccess(Action cb = null);

        void ResetInviteData();

        void LogPurchase(float amount, Dictionary<string, object> param);
    }
}
