/*
 * Read-only general config exposing the integer Facebook login reward.
 */
namespace LORVAFEN.Service
{
    public interface IGeneralConfigService
    {
        int FacebookLoginReward { get; }
    }
}
