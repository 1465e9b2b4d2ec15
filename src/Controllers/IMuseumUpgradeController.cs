/*
 * Declares museum upgrades: the museum level, the user's upgrade list and lookup by id, an upgrade
 * call, and an int TriggerMuseumUpgraded property for listeners.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Controllers
{
    public interface IMuseumUpgradeController : INotifyPropertyChanged
    {
        int TriggerMuseumUpgraded { get; }
        int MuseumLevel { get; }
        List<IUserMuseumUpgrade> UserMuseumUpgradeList { get; }

        IUserMuseumUpgrade GetUserMuseumUpgrade(int museumUpgradeId);
        void Upgrade(int museumUpgradeId);
    }
}
