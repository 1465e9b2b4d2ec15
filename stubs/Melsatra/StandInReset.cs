// Stand-in only (no counterpart in the maker's framework or the SDKs): when a test calls
// UnityEngine.EnginePlayer.Reset(), the static state of these stand-ins is cleared too: SC's
// registrations, ApplicationDetails' skins, the purchases allowed to succeed, Facebook's login, the
// audio values and the mail service's connection.
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Melsatra
{
    internal static class StandInReset
    {
        [ModuleInitializer]
        internal static void Register()
        {
            EnginePlayer.Resetting += Clear;
        }

        private static void Clear()
        {
            SC.Clear();
            ApplicationDetails.Clear();
            Melsatra.IAPService.IAPService.Clear();
            Melsatra.MailService.MailService.ResetInstance();
            Facebook.Unity.FB.Clear();
            AudioController.Clear();
        }
    }
}
