/*
 * Observable challenge lookup: challenges, pages and page targets, the player's challenge and page
 * progress, and the list of challenge ids.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public interface IChallengeService : INotifyPropertyChanged
    {
        Challenge GetChallenge(int challengeId);
        ChallengePage GetChallengePage(int challengeId, int page);
        /// <summary>
        /// Targets are keyed by a challengePageId and a sequence, not by challengeId and page as
        /// the other page lookups are.
        /// </summary>
        ChallengePageTarget GetChallengePageTarget(int challengePageId, int sequence);
        UserChallenge GetUserChallenge(int challengeId);
        UserChallengePage GetUserChallengePage(int challengeId, int page);
        List<int> GetChallengeIdList();
    }
}
