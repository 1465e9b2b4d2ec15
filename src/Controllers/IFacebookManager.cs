/*
 * Declares Facebook access: callback-based login, logout and friend invites, an accepted invite
 * count, and invite reset.
 */
using System;

public interface IFacebookManager
{
    bool IsLoggedIn { get; }
    int AcceptedInviteCount { get; }

    void Login(Action<bool> cb);
    void Logout(Action<bool> cb);
    void InviteFriend(string title, string message, Action<bool> cb);
    void CheckInviteSuccess(Action cb = null);
    void ResetInvite();
    void CheatAddInviteExtraCount();
}
