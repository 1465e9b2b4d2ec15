// Stand-in for Melsatra.Services.SocialService (the maker's framework): the Google Play / Game Center
// sign-in. There is no platform service: Init signs in the local player at once and reports success.
using System;

namespace Melsatra.Services
{
    public class SocialService
    {
        private bool signedIn;

        public bool CanInitAtBegin()
        {
            return true;
        }

        public void Init(Action<bool> cb)
        {
            this.signedIn = true;
            if (cb != null)
            {
                cb(this.signedIn);
            }
        }
    }
}
