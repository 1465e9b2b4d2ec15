// Stand-in for Facebook.Unity.AccessToken (Facebook SDK): the token of the signed-in player, null when
// nobody is signed in.
namespace Facebook.Unity
{
    public class AccessToken
    {
        internal AccessToken(string userId)
        {
            this.UserId = userId;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        /// <summary>
        /// Only UserId is kept here. The SDK's AccessToken also carries TokenString, ExpirationTime
        /// and Permissions.
        /// </summary>
        public string UserId { get; private set; }
    }
}
