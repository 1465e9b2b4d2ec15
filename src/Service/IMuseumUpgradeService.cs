/*
 * Observable museum upgrade service: the upgrade list, lookup by id, unlocking, level increase,
 * and an upgrade check.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public interface IMuseumUpgradeService : INotifyPropertyChanged
    {
        /// <summary>
        /// The list holds IUserMuseumUpgrade values, while the single lookup returns the concrete
        /// UserMuseumUpgrade.
        /// </summary>
        List<IUserMuseumUpgrade> GetUserMuseumUpgradeList();
        UserMuseumUpgrade GetUserMuseumUpgrade(int museumUpgradeId);
        void UnlockMuseumUpgrade(int museumUpgradeId);
        /// <summary>
        /// Called without isInit, the value is false.
        /// </summary>
        void IncreaseMuseumUpgradeLevel(int museumUpgradeId, bool isInit = false);
        bool CanUpgrade(int museumUpgradeId);
    }
}
