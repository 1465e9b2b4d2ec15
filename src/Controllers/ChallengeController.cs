/*
 * Tracks the player's single active challenge and its pages, checks page completion against owned
 * artifacts, and pays out rewards. InitChallenge picks the first unfinished challenge and works
 * out which pages the current artifact count has unlocked. It also subscribes once to the artifact
 * controller's TriggerGainArtifact so that later gains can unlock further pages. Completing a page
 * or a challenge saves the flag, grants its reward through UserDataService or CaretakerController,
 * and raises TriggerChallengeUpdated. Completing a challenge also clears state and reruns
 * InitChallenge to move on.
 */
using System.ComponentModel;
using Melsatra;
using Melsatra.Data;
using LORVAFEN.Models;
using LORVAFEN.Service;

namespace LORVAFEN.Controllers {
    public class ChallengeController : Disposable, IChallengeController, INotifyPropertyChanged {
        #region Constructors
        public ChallengeController (IChallengeService challengeService, IArtifactController artifactController, IUserDataService userDataService, ICaretakerController caretakerController) {
            ChallengeService = challengeService;
            ArtifactController = artifactController;
            UserDataService = userDataService;
            CaretakerController = caretakerController;
        }
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        private int _TriggerChallengeUpdated;
        /// <summary>
        /// No equality check: every assignment raises PropertyChanged, even when the id is
        /// unchanged.
        /// </summary>
        public int TriggerChallengeUpdated {
            get { return _TriggerChallengeUpdated; }
            set {
                _TriggerChallengeUpdated = value;
                PropertyChangedExtensions.RaisePropertyChanged (this, "TriggerChallengeUpdated", PropertyChanged);
            }
        }
        private int _TriggerNewChallengePage;
        public int TriggerNewChallengePage {
            get { return _TriggerNewChallengePage; }
            set {
                _TriggerNewChallengePage = value;
                PropertyChangedExtensions.RaisePropertyChanged (this, "TriggerNewChallengePage", PropertyChanged);
            }
        }
        #endregion

        #region Properties, Indexers
        private IChallengeService ChallengeService { get; set; }
        private IArtifactController ArtifactController { get; set; }
        private IUserDataService UserDataService { get; set; }
        private ICaretakerController CaretakerController { get; set; }

        /// <summary>
        /// 0 means no challenge is active.
        /// </summary>
        public int ActiveChallengeId { get; protected set; }
        /// <summary>
        /// Highest page unlocked so far for the active challenge; CheckNewPageUnlock only ever
        /// looks at the page after it.
        /// </summary>
        private int LatestChallengePage { get; set; }

        #endregion

        #region Fields
        private bool _isInit = false;
        /// <summary>
        /// Kept separate from _isInit because CompleteChallenge clears _isInit to rerun
        /// InitChallenge, and the artifact subscription must not be added a second time.
        /// </summary>
        private bool _isSubscribed = false;
        #endregion

        #region Methods
        public void InitChallenge () {
            if (_isInit) {
                return;
            }
            _isInit = true;

            ActiveChallengeId = 0;
            var idList = ChallengeService.GetChallengeIdList ();
            // Ids are scanned in the service's list order and the first unfinished challenge wins;
            // if all are finished, ActiveChallengeId stays 0.
            foreach (var id in idList) {
                var uc = ChallengeService.GetUserChallenge (id);
                if (uc != null && !uc.IsFinished) {
                    ActiveChallengeId = id;
                    TriggerChallengeUpdated = ActiveChallengeId;

                    var artifactCount = ArtifactController.GetUserOwnedArtifactCount ();
                    // Pages are numbered from 1. Scanning upward leaves LatestChallengePage at the
                    // highest page whose UnlockArtifactCount is met, e.g. with 10 artifacts and
                    // pages needing 0, 5 and 12 it ends at 2. Each unlocked page still marked new
                    // raises TriggerNewChallengePage.
                    for (var i = 1; i <= uc.PageCount; ++i) {
                        var ucp = ChallengeService.GetUserChallengePage (id, i);
                        if (ucp != null) {
                            if (artifactCount >= ucp.UnlockArtifactCount) {
                                LatestChallengePage = i;
                                if (ucp.IsNew) {
                                    TriggerNewChallengePage = LatestChallengePage;
                                }
                            }
                        }
                    }
                    break;
                }
            }
            if (!_isSubscribed) {
                _isSubscribed = true;
                AddDisposable (PropertyWeakSubscription.Subscribe (ArtifactController, () => ArtifactController.TriggerGainArtifact, CheckNewPageUnlock));
            }
        }

        private void CheckNewPageUnlock () {
            // Only the next page is checked, so one artifact gain unlocks at most one page. With
            // LatestChallengePage 2 and 10 artifacts, page 3 needing 8 unlocks, while page 4
            // needing 9 waits for the next gain.
            var cp = ChallengeService.GetChallengePage (ActiveChallengeId, LatestChallengePage + 1);
            if (cp != null) {
                var artifactCount = ArtifactController.GetUserOwnedArtifactCount ();
                if (artifactCount >= cp.UnlockArtifactCount) {
                    LatestChallengePage = cp.Page;
                    TriggerNewChallengePage = LatestChallengePage;
                }
            }
        }

        public bool CanCompleteChallengePage (int challengeId, int page) {
            var ucp = ChallengeService.GetUserChallengePage (challengeId, page);
            if (ucp != null) {
                var isCompleted = true;
                // Only Artifact targets are checked; other target types never block completion,
                // and an empty target list counts as complete. A page with no user record returns
                // false.
                foreach (var target in ucp.ChallengePage.TargetList) {
                    switch (target.TargetType) {
                        case "Artifact":
                            // For Artifact targets, TargetValue is used as the artifact id.
                            var userArtifact = ArtifactController.GetUserArtifact ((int) target.TargetValue);
                            if (userArtifact == null || !userArtifact.IsOwned) {
                                isCompleted = false;
                            }
                            break;
                    }
                }
                return isCompleted;
            }
            return false;
        }

        public bool CanCompleteChallenge (int challengeId) {
            var uc = ChallengeService.GetUserChallenge (challengeId);
            if (uc.IsFinished) {
                return false;
            }
            // Every page from 1 to PageCount must be finished; with a PageCount of 0 the challenge
            // can be completed at once.
            for (var page = 1; page <= uc.PageCount; ++page) {
                var ucp = ChallengeService.GetUserChallengePage (challengeId, page);
                if (ucp == null || !ucp.IsFinished) {
                    return false;
                }
            }
            return true;
        }

        public void CompleteChallengePage (int challengeId, int page) {
            var ucp = ChallengeService.GetUserChallengePage (challengeId, page);
            if (ucp != null) {
                // Neither IsFinished nor CanCompleteChallengePage is consulted here, so each call
                // grants the page reward.
                ucp.IsFinished = true;
                ucp.Save ();
                GainChallengeReward (ucp.RewardType, ucp.RewardValue);
            }
            // Fires even when the page was not found.
            TriggerChallengeUpdated = challengeId;
        }

        public void CompleteChallenge (int challengeId) {
            var uc = ChallengeService.GetUserChallenge (challengeId);
            if (uc != null) {
                uc.IsFinished = true;
                uc.Save ();
                GainChallengeReward (uc.FinalRewardType, uc.FinalRewardValue);

                // State is cleared and _isInit reset before InitChallenge, which would otherwise
                // return at once; the rerun selects the next unfinished challenge.
                ActiveChallengeId = 0;
                LatestChallengePage = 0;
                TriggerChallengeUpdated = 0;
                _isInit = false;
                InitChallenge ();
            }
        }

        public void SetChallengeSeen (int challengeId) {
            var userChallenge = ChallengeService.GetUserChallenge (challengeId);
            if (userChallenge != null && userChallenge.IsNew){
                userChallenge.IsNew = false;
                userChallenge.Save();
            }
        }

        public void SetChallengePageSeen (int challengeId, int page) {
            var userChallengePage = ChallengeService.GetUserChallengePage (challengeId, page);
            if (userChallengePage != null && userChallengePage.IsNew) {
                userChallengePage.IsNew = false;
                userChallengePage.Save ();
            }
        }

        private void GainChallengeReward (string rewardType, long rewardValue) {
            // Coin and Gem map to a currency by name. Caretaker treats the value as a caretaker
            // id, and UnlockCaretaker ignores it if that caretaker is already owned. Any other
            // reward type grants nothing.
            switch (rewardType) {
                case "Coin":
                case "Gem":
                    var currency = Common.GetCurrencyByString (rewardType);
                    UserDataService.GainCurrency (currency, rewardValue);
                    break;
                case "Caretaker":
                    var caretakerId = (int) rewardValue;
                    CaretakerController.UnlockCaretaker (caretakerId);
                    break;
            }
        }

        public IUserChallenge GetUserChallenge (int challengeId) {
            return ChallengeService.GetUserChallenge (challengeId);
        }

        public IUserChallengePage GetUserChallengePage (int challengeId, int page) {
            return ChallengeService.GetUserChallengePage (challengeId, page);
        }
        #endregion
    }
}
