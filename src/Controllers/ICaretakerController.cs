/*
 * Contract for owning, unlocking and marking caretakers as seen, with change notification.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Controllers
{
    public interface ICaretakerController : INotifyPropertyChanged
    {
        /// <summary>
        /// Unlike the other Trigger properties in these interfaces, this one has a public setter.
        /// </summary>
        IUserCaretaker TriggerEquipCaretaker { get; set; }

        IUserCaretaker GetUserCaretaker(int caretakerId);
        List<IUserCaretaker> GetUserCaretakerList();
        int GetUserOwnedCaretakerCount();
        bool IsCaretakerOwned(int characterId);
        void UnlockCaretaker(int caretakerId);
        void SetCaretakerSeen(int caretakerId);
    }
}
