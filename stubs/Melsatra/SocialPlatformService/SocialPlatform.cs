// Stand-in for Melsatra.SocialPlatformService.SocialPlatform and ISocialPlatformService (the maker's
// framework): the social platform a service signs in to. The game's FacebookService implements the
// interface and answers SocialPlatform.Facebook; nothing else is asked of it.
namespace Melsatra.SocialPlatformService
{
    public enum SocialPlatform
    {
        Facebook
    }

    public interface ISocialPlatformService
    {
        SocialPlatform SocialPlatform { get; }
    }
}
