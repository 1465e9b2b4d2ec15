// Stand-in for Melsatra.TapjoyService.ITapjoyService (the maker's framework): the offerwall's event
// tracking. Nothing in the game creates one (UserService checks its field for null), so there is no
// implementation here: there is no offerwall and nothing to earn from it.
namespace Melsatra.TapjoyService
{
    public interface ITapjoyService
    {
        void TrackEvent(string eventName);

        void TrackEventDetail(string eventName, string param);
    }
}
