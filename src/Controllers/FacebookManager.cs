/*
 * Wraps a Facebook service: Login, SharePost, InviteFriend and Logout forward to it, or report
 * false at once when Init has given no service. A login result is remembered in PlayerPrefs, and
 * Init uses that flag to log in again after the service initialises. Successful logins and invites
 * are also reported as events through an AppsFlyerService resolved on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Melsatra.SocialPlatformService;

public class FacebookManager : IFacebookManager
{
    private IFacebookService _facebookService;
    private const string FBHadLoginedKey = "FBHadLogined";
    private const string FBFoundSaveKey = "FBFindSave";
    private AppsFlyerService _appsFlyerService;
    private int _cheatInviteExtraCount;

    /// <summary>
    /// cb receives the init result only; when an automatic login runs, cb waits for it, but the
    /// login's own outcome just updates the stored flag.
    /// </summary>
    public void Init(IFacebookService facebookService, Action<bool> cb)
    {
        _facebookService = facebookService;
        _facebookService.Init("lorvafen", successInit =>
        {
            if (successInit && IsFBHadLogined)
            {
                Login(loginSuccess =>
                {
                    if (cb != null)
                    {
                        cb(successInit);
                    }
                });
            }
            else
            {
                if (cb != null)
                {
                    cb(successInit);
                }
            }
        });
    }

    /// <summary>
    /// Stored as 1 or 0; a missing key reads as 0, so a fresh install counts as never logged in.
    /// </summary>
    private bool IsFBHadLogined
    {
        get { return PlayerPrefs.GetInt(FBHadLoginedKey, 0) > 0; }
        set { PlayerPrefs.SetInt(FBHadLoginedKey, value ? 1 : 0); }
    }

    private void SetHadLogined(bool login)
    {
        PlayerPrefs.SetInt(FBHadLoginedKey, login ? 1 : 0);
    }

    public bool IsFoundSave
    {
        get { return PlayerPrefs.GetInt(FBFoundSaveKey, 0) > 0; }
        set { PlayerPrefs.SetInt(FBFoundSaveKey, value ? 1 : 0); }
    }

    /// <summary>
    /// Resolved lazily from the service container; if nothing is registered the field stays null,
    /// the lookup is retried on the next access, and the tracking calls are skipped.
    /// </summary>
    AppsFlyerService AppsFlyerService
    {
        get
        {
            if (_appsFlyerService == null)
            {
                Melsatra.SC.TryResolve(out _appsFlyerService);
            }

            return _appsFlyerService;
        }
    }

    public void Login(Action<bool> cb)
    {
        if (_facebookService != null)
        {
            _facebookService.Login(success =>
            {
                if (success && AppsFlyerService != null)
                {
                    AppsFlyerService.TrackEvent("facebook_login", new Dictionary<string, string>());
                }
                // Overwritten with each result, so a failed login also clears the flag and stops
                // the next Init from logging in automatically.
                IsFBHadLogined = success;
                if (cb != null)
                {
                    cb(success);
                }
            });
        }
        else
        {
            if (cb != null)
            {
                cb(false);
            }
        }
    }

    public void SharePost(string link, Action<bool> cb)
    {
        if (_facebookService != null)
        {
            _facebookService.SharePost(link, cb);
        }
        else
        {
            if (cb != null)
            {
                cb(false);
            }
        }
    }

    public void InviteFriend(string title, string message, Action<bool> cb)
    {
        if (_facebookService != null)
        {
            _facebookService.InviteFriend(title, message, success =>
            {
                if (success && AppsFlyerService != null)
                {
                    AppsFlyerService.TrackEvent("facebook_invite", new Dictionary<string, string>());
                }

                if (cb != null)
                {
                    cb(success);
                }
            });
        }
        else
        {
            if (cb != null)
            {
                cb(false);
            }
        }
    }

    public void Logout(Action<bool> cb)
    {
        if (_facebookService != null)
        {
            _facebookService.Logout(logouted =>
            {
                // Cleared whatever logouted reports, so Init will not log in automatically after
                // any logout attempt.
                IsFBHadLogined = false;
                if (cb != null)
                {
                    cb(logouted);
                }
            });
        }
        else
        {
            if (cb != null)
            {
                cb(false);
            }
        }
    }

    public void LogPurchase(float amount, Dictionary<string, object> param)
    {
        if (_facebookService != null)
        {
            _facebookService.LogPurchase(amount, param);
        }
    }

    /// <summary>
    /// False while no service is set.
    /// </summary>
    public bool IsLoggedIn
    {
        get
        {
            return _facebookService != null ? _facebookService.IsLoggedIn : false;
        }
    }

    public int AcceptedInviteCount
    {
        get
        {
            // With cheats enabled, invites added through CheatAddInviteExtraCount are counted on
            // top of the service's figure; that extra count lives only in memory.
            if (GameApplicationDetails.CurrentDetails.EnableCheat)
            {
                return _facebookService.AcceptedInviteCount + _cheatInviteExtraCount;
            }
            return _facebookService.AcceptedInviteCount;
        }
    }

    public void CheckInviteSuccess(Action cb = null)
    {
        if (IsLoggedIn)
        {
            _facebookService.CheckInviteSuccess(cb);
        }
        else
        {
            // When not logged in, the callback runs at once without asking the service.
            if (cb != null)
            {
                cb();
            }
        }
    }

    public void ResetInvite()
    {
        _facebookService.ResetInviteData();
    }

    public void CheatAddInviteExtraCount()
    {
        _cheatInviteExtraCount++;
    }
}
