/*
 * Declares challenge handling at two levels, whole challenges and their numbered pages, each with
 * lookup, can-complete, complete and mark-seen calls. It extends INotifyPropertyChanged and
 * exposes an active challenge id and two int Trigger properties for listeners.
 */
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Controllers
{
    public interface IChallengeController : INotifyPropertyChanged
    {
        int ActiveChallengeId { get; }
        int TriggerChallengeUpdated { get; }
        int TriggerNewChallengePage { get; }

        void InitChallenge();
        IUserChallenge GetUserChallenge(int challengeId);
        IUserChallengePage GetUserChallengePage(int challengeId, int page);
        bool CanCompleteChallenge(int challengeId);
        bool CanCompleteChallengePage(int challengeId, int page);
        void CompleteChallenge(int challengeId);
        void CompleteChallengePage(int challengeId, int page);
        void SetChallengeSeen(int challengeId);
        void SetChallengePageSeen(int challengeId, int page);
    }
}
