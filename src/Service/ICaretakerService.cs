/*
 * Observable caretaker service: a stat-change trigger string, a settable gained-caretaker trigger,
 * lists and lookups of user caretakers and slots, an equipped check and the total ability for one
 * caretaker type.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public interface ICaretakerService : INotifyPropertyChanged
    {
        string TriggerStatChanged { get; }
        /// <summary>
        /// Settable, so callers assign the gained caretaker here for observers to pick up through
        /// PropertyChanged.
        /// </summary>
        IUserCaretaker TriggerGainCaretaker { get; set; }
        List<UserCaretaker> GetUserCaretakerList();
        UserCaretakerSlot GetUserCaretakerSlot(int characterSlotId);
        List<UserCaretakerSlot> GetUserCaretakerSlotList();
        UserCaretaker GetUserCaretaker(int caretakerId);
        bool IsCaretakerEquipped(int caretakerId);
        int GetTotalAbility(string caretakerType);
    }
}
