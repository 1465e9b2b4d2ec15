/*
 * Exposes caretaker queries and changes on top of ICaretakerService. Reads pass straight through
 * to the service. UnlockCaretaker, SetCaretakerSeen and RemoveGachaBonus each fetch the user
 * caretaker record, change flags on it and call Save. UnlockCaretaker then also hands the record
 * to the service's TriggerGainCaretaker so listeners there learn of the gain.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Melsatra.Data;
using LORVAFEN.Models;
using LORVAFEN.Service;

namespace LORVAFEN.Controllers {
    public class CaretakerController : ICaretakerController, INotifyPropertyChanged {
        #region Constructors
        public CaretakerController (ICaretakerService caretakerService, IArtifactService artifactService) {
            CaretakerService = caretakerService;
            ArtifactService = artifactService;
        }
        #endregion

        #region Properties, Indexers
        private ICaretakerService CaretakerService { get; set; }
        private IArtifactService ArtifactService { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Backing field for TriggerEquipCaretaker; the setter raises PropertyChanged only when a
        /// different reference is assigned, so assigning the same caretaker again is silent.
        /// </summary>
        private IUserCaretaker _triggerEquipCaretaker;
        public IUserCaretaker TriggerEquipCaretaker {
            get { return _triggerEquipCaretaker; }
            set {
                if (_triggerEquipCaretaker != value) {
                    _triggerEquipCaretaker = value;
                    PropertyChangedExtensions.RaisePropertyChanged (this, "TriggerEquipCaretaker", PropertyChanged);
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Cast and ToList give callers a new list typed as IUserCaretaker, so adding or removing
        /// items does not touch the service's list; an element that is not an IUserCaretaker makes
        /// Cast throw.
        /// </summary>
        public List<IUserCaretaker> GetUserCaretakerList () {
            return CaretakerService.GetUserCaretakerList ().Cast<IUserCaretaker> ().ToList ();
        }

        public void UnlockCaretaker (int caretakerId) {
            var userCaretaker = CaretakerService.GetUserCaretaker (caretakerId);
            // Unknown ids and already owned caretakers are ignored, so repeated unlocks from
            // rewards or cheats never reset State or IsNew.
            if (userCaretaker != null && (!userCaretaker.IsOwned)) {

                userCaretaker.State = "Idle";
                userCaretaker.IsOwned = true;
                userCaretaker.IsNew = true;
                userCaretaker.Save ();

                // Set after Save, so whatever reacts to the trigger sees the caretaker already
                // marked owned and new.
                CaretakerService.TriggerGainCaretaker = userCaretaker;
            }
        }

        public IUserCaretaker GetUserCaretaker (int caretakerId) {
            return CaretakerService.GetUserCaretaker (caretakerId);
        }

        public void SetCaretakerSeen (int caretakerId) {
            var userCaretaker = CaretakerService.GetUserCaretaker (caretakerId);
            // Only owned caretakers have their new flag cleared; unowned or unknown ids are left
            // untouched.
            if (userCaretaker != null && (userCaretaker.IsOwned)) {
                userCaretaker.IsNew = false;
                userCaretaker.Save ();
            }
        }

        public void RemoveGachaBonus (int caretakerId) {
            var userCaretaker = CaretakerService.GetUserCaretaker (caretakerId);
            // Unlike SetCaretakerSeen, this does not require the caretaker to be owned.
            if (userCaretaker != null) {
                userCaretaker.HasNewGachaBonus = false;
                userCaretaker.Save ();
            }
        }

        public float GetTotalAbility (string caretakerType) {
            return (CaretakerService).GetTotalAbility (caretakerType);
        }
        public bool IsCaretakerOwned (int characterId) {
            var uc = CaretakerService.GetUserCaretaker (characterId);
            if (uc != null) {
                return uc.IsOwned;
            }
            // An id with no user record counts as not owned.
            return false;
        }

        public int GetUserOwnedCaretakerCount () {
            // Counts only records with IsOwned set; an empty list gives 0.
            return CaretakerService.GetUserCaretakerList ().Count (x => x.IsOwned);
        }
        #endregion
    }
}
