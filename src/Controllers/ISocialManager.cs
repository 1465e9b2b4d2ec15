/*
 * Declares sign-in and sign-out with bool callbacks, and a signed-in flag.
 */
using System;

public interface ISocialManager
{
    bool IsSignedIn { get; }

    void SignIn(Action<bool> cb);
    void SignOut(Action<bool> cb);
}
