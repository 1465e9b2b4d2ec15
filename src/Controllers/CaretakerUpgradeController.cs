/*
 * Spends presents to raise a caretaker's AbilityStatBonus. PreviewCaretakerStatUpgrade sums the
 * minimum and maximum ability gain from each present's rarity config. UpgradeCaretaker calls that
 * preview one present at a time, decrements the present's quantity and adds a random gain within
 * the previewed range.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;
using LORVAFEN.Models;
using LORVAFEN.Service;
using UnityEngine;
namespace LORVAFEN.Controllers {
    public class CaretakerUpgradeController : ICaretakerUpgradeController {
        #region Constructors
        public CaretakerUpgradeController (ICaretakerService caretakerService, IPresentService presentService) {
            CaretakerService = caretakerService;
            PresentService = presentService;
        }
        #endregion

        #region Properties, Indexers
        private ICaretakerService CaretakerService { get; set; }
        private IPresentService PresentService { get; set; }

        #endregion

        #region Methods
        public void UpgradeCaretaker (int caretakerId, List<int> presentIdList) {
            var userCaretaker = CaretakerService.GetUserCaretaker (caretakerId);
            if (userCaretaker != null) {
                // Each entry is handled separately, so the same present id listed twice consumes
                // two units and rolls twice.
                for (var i = 0; i < presentIdList.Count; i++) {
                    var up = PresentService.GetUserPresent (presentIdList[i]);
                    if (up.Quantity > 0) {
                        up.Quantity--;
                        up.Save ();
                    } else {
                        Debug.LogWarning(string.Format("Error: UserPresent quantity 0 but used in upgrade"));
                    }
                        
                    var gain = PreviewCaretakerStatUpgrade (caretakerId, new List<int> { presentIdList[i] });
                    // Random.Range with int arguments returns a value from gain[0] up to but not
                    // including gain[1], or gain[0] when the two are equal. The caretaker is saved
                    // after every present.
                    userCaretaker.AbilityStatBonus += Random.Range (gain[0], gain[1]);
                    userCaretaker.Save ();
                }
            }
        }

        public List<IUserPresent> GetUserPresentList () {
            return ((PresentService.GetUserPresentList ().Cast<IUserPresent> ()).ToList ());
        }
        public int[] PreviewCaretakerStatUpgrade (int caretakerId, List<int> presentIdList) {
            // result[0] holds the summed minimum and result[1] the summed maximum; both stay 0 for
            // an unknown caretaker or an empty list.
            var result = new int[2];
            var userCaretaker = CaretakerService.GetUserCaretaker (caretakerId);
            if (userCaretaker != null) {
                for (var i = 0; i < presentIdList.Count; i++) {
                    var up = PresentService.GetUserPresent (presentIdList[i]);
                    // Missing presents or configs are logged and skipped, so they add nothing to
                    // the range.
                    if (up == null) {
                        Debug.LogError(string.Format("UserPresent not found: {0}", presentIdList[i]));
                    } else {
                        var pcon = PresentService.GetPresentConfig (up.Present.Rarity);
                        if (pcon == null) {
                            Debug.LogError(string.Format("PresentConfig not found: {0}", up.Present.Rarity));
                        } else {
                            result[0] += pcon.AbilityGainMin;
                            result[1] += pcon.AbilityGainMax;
                        }
                    }
                }
            }
            return result;
        }
        #endregion
    }
}
