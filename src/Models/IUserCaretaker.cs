/*
 * Observable caretaker held by the player: the same type, rarity and id fields as ICaretaker plus
 * state, total ability, present type and icon, event id, owned, new, gacha bonus and can-gacha
 * flags. Views can follow changes through PropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace LORVAFEN.Models
{
    public interface IUserCaretaker : INotifyPropertyChanged
    {
        string Type1 { get; }
        string Type2 { get; }
        int Rarity { get; }
        int CaretakerId { get; }
        string State { get; }
        int AbilityStatTotal { get; }
        string PresentType { get; }
        int EventId { get; }
        bool IsOwned { get; }
        bool IsNew { get; }
        string Icon { get; }
        bool HasNewGachaBonus { get; }
        string FavoritePresentIcon { get; }
        bool CanGacha { get; }
        /// <summary>
        /// Skills are referenced by integer id, not by skill object.
        /// </summary>
        List<int> CaretakerSkillList { get; }
    }
}
