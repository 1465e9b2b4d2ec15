/*
 * Debug actions that change the local player's data directly: currency balances, caretakers,
 * artifacts, presents, requests and a few timers. Most actions call CheatService.SetUserCheat
 * before changing anything; ResetAppData, CheatTriggerRealThief and CheatResetFreeGacha do not.
 * Unlocks go through the same CaretakerController and ArtifactController calls used elsewhere. The
 * single-item unlocks then show a gain popup through GameLogicController.Instance.ViewManager.
 */
using Melsatra;
using Melsatra.Data;
using LORVAFEN.Models;
using LORVAFEN.Service;
using UnityEngine;

using Object = UnityEngine.Object;

namespace LORVAFEN.Controllers {
    public class CheatController : Disposable, ICheatController {
        public CheatController (ICheatService cheatService, IUserDataService userDataService, RequestController requestController, IPresentService presentService, ICaretakerController caretakerController, IArtifactController artifactController, IThiefController thiefController, IGachaController gachaController) {
            CheatService = cheatService;
            UserDataService = userDataService;
            RequestController = requestController;
            PresentService = presentService;
            CaretakerController = caretakerController;
            ArtifactController = artifactController;
            ThiefController = thiefController;
            GachaController = gachaController;
        }

        #region Properties, Indexers
        private ICheatService CheatService { get; set; }
        private IUserDataService UserDataService { get; set; }
        private RequestController RequestController { get; set; }
        private IPresentService PresentService { get; set; }
        private IArtifactController ArtifactController { get; set; }
        private ICaretakerController CaretakerController { get; set; }
        private IThiefController ThiefController { get; set; }
        private IGachaController GachaController { get; set; }
        #endregion

        /// <summary>
        /// Removes the user database through CheatService and clears every PlayerPrefs key.
        /// </summary>
        public void ResetAppData () {
            CheatService.RemoveUserDB ();
            PlayerPrefs.DeleteAll ();
        }

        public void CheatCoin (long amount) {
            CheatService.SetUserCheat ();
            // Positive amounts are granted. Zero or negative amounts are spent as their absolute
            // value, capped at the current balance, e.g. -500 with 300 coins spends 300.
            if (amount > 0) {
                UserDataService.GainCurrency (Currency.Coin, amount);
            } else {
                var amountSpend = -amount; //spend always positive
                if (amountSpend > UserDataService.UserCoin) {
                    amountSpend = UserDataService.UserCoin;
                }
                UserDataService.Spend (Currency.Coin.ToString (), amountSpend, true);
            }
        }

        public void CheatGem (long amount) {
            CheatService.SetUserCheat ();
            // Same gain-or-capped-spend rule as CheatCoin, checked against UserGem.
            if (amount > 0) {
                UserDataService.GainCurrency (Currency.Gem, amount);
            } else {
                var amountSpend = -amount; //spend always positive
                if (amountSpend > UserDataService.UserGem) {
                    amountSpend = UserDataService.UserGem;
                }
                UserDataService.Spend (Currency.Gem.ToString (), amountSpend, true);
            }
        }

        public void CheatCash (long amount) {
            CheatService.SetUserCheat ();
            // Same gain-or-capped-spend rule as CheatCoin, checked against UserCash.
            if (amount > 0) {
                UserDataService.GainCurrency (Currency.Cash, amount);
            } else {
                var amountSpend = -amount; //spend always positive
                if (amountSpend > UserDataService.UserCash) {
                    amountSpend = UserDataService.UserCash;
                }
                UserDataService.Spend (Currency.Cash.ToString (), amountSpend, true);
            }
        }

        public void CheatCaretaker (long caretakerId) {
            CheatService.SetUserCheat ();
            CaretakerController.UnlockCaretaker ((int) caretakerId);
            GameLogicController.Instance.ViewManager.ShowGainItemPopup ("Cheat Unlock Caretaker", "Caretaker", caretakerId);
        }

        public void CheatArtifact (long artifactId) {
            CheatService.SetUserCheat ();
            ArtifactController.GainArtifact ((int) artifactId, "None", 0L);
            GameLogicController.Instance.ViewManager.ShowGainItemPopup ("Cheat Unlock Artifact", "Artifact", artifactId);
        }

        public void CheatStartRequest (long requestId) {
            CheatService.SetUserCheat ();
            var ur = RequestController.GetUserRequest ((int) requestId);
            if (ur != null) {
                // Requests with a positive QuestLineId start as quest-line requests; the rest
                // start as random requests with a fixed character id taken from Character.
                if (ur.QuestLineId > 0) {
                    RequestController.StartRequest ((int) requestId);
                } else {
                    RequestController.StartRandomRequest ((int) requestId, Character.WilfredCharacterId);
                }
            } else {
                Debug.LogError(string.Format("request is null {0}", requestId));
            }
        }

        public void CheatGetPresent (long id) {
            CheatService.SetUserCheat ();
            var up = PresentService.GetUserPresent ((int) id);
            if (up != null) {
                // Adds three units per call; unknown present ids are ignored.
                up.Quantity += 3;
                up.Save ();
            }
        }

        public void CheatResetFBReward () {
            CheatService.SetUserCheat ();
            CheatService.ResetFBLoginGem ();
        }

        public void UnlockAllCaretakers () {
            CheatService.SetUserCheat ();
            var userCaretakerList = CaretakerController.GetUserCaretakerList ();
            foreach (var userCaretaker in userCaretakerList) {
                // UnlockCaretaker skips caretakers already owned, so only locked ones change.
                CaretakerController.UnlockCaretaker (userCaretaker.CaretakerId);
            }
        }

        public void UnlockAllArtifacts () {
            CheatService.SetUserCheat ();
            var userArtifactList = ArtifactController.GetUserArtifactList ();
            foreach (var userArtifact in userArtifactList) {
                // Calls GainArtifact for every artifact in the list with the same arguments
                // CheatArtifact uses, but shows no popup.
                ArtifactController.GainArtifact (userArtifact.Id, "None", 0L);
            }
        }


        public void CheatTriggerRealThief () {
            // Passes 10 to ThiefController.SetThiefCooldownTime.
            ThiefController.SetThiefCooldownTime (10);
        }

        public void CheatResetFreeGacha (){
            GachaController.ResetGachaCooldowns();
        }
    }
}
