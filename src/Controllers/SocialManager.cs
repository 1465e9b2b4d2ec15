using System;
using Melsatra.Services;

/// <summary>The Google Play / Game Center sign-in of the settings' GooglePlay row, over Melsatra's SocialService.</summary>
public class SocialManager : ISocialManager
{
    private SocialService _socialService;

    public SocialManager(SocialService socialService)
    {
        _socialService = socialService;
    }

    public bool IsSignedIn
    {
        // Sign-in runs through SocialService.Init, which receives the callback unchanged; this
        // class adds no retry or state of its own.
        get { return _socialService.IsSignedIn; }
    }

    public void SignIn(Action<bool> cb)
    {
        _socialService.Init(cb);
    }

    public void SignOut(Action<bool> cb)
    {
        _socialService.SignOut(cb);
    }
}
