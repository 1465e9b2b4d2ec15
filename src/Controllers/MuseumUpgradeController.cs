/*
 * Exposes museum upgrade data and the act of upgrading, passing reads and writes through to
 * IMuseumUpgradeService. After an upgrade it writes the upgraded id into TriggerMuseumUpgraded, so
 * observers subscribed through PropertyChanged can refresh. The upgrade list is fetched once and
 * cached, while single upgrades and the museum level are read from the service on every access.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;
using LORVAFEN.Service;
using UnityEngine;

namespace LORVAFEN.Controllers {
        public class MuseumUpgradeController : IMuseumUpgradeController, INotifyPropertyChanged {
                #region events
                public event PropertyChangedEventHandler PropertyChanged;
                #endregion events

                #region member variables
                /// <summary>
                /// Cache filled on the first read of UserMuseumUpgradeList.
                /// </summary>
                List<IUserMuseumUpgrade> _userMuseumUgradeList;
                #endregion member variables

                #region constructors
                /// <summary>
                /// Initializes a new instance of the <see cref="MuseumUpgradeController"/> class.
                /// </summary>
                /// <param name="userDataService">User data service.</param>
                /// <param name="museumUpgradeService">Museum upgrade service.</param>
                public MuseumUpgradeController (IUserDataService userDataService, IMuseumUpgradeService museumUpgradeService) {
                        MuseumUpgradeService = museumUpgradeService;
                        UserDataService = userDataService;
                }
                #endregion constructors

                #region properties
                public List<IUserMuseumUpgrade> UserMuseumUpgradeList {
                        get {
                                // Loaded lazily: the first non-null list from the service is kept
                                // and returned on every later read. Later changes therefore reach
                                // callers only if the service updates that same list object. If
                                // the service returns null, the list is requested again on the
                                // next read.
                                if (_userMuseumUgradeList == null) {
                                        _userMuseumUgradeList = MuseumUpgradeService.GetUserMuseumUpgradeList();
                                }
                                return _userMuseumUgradeList;
                        }
                }

                IMuseumUpgradeService MuseumUpgradeService {
                        get;
                        set;
                }

                IUserDataService UserDataService {
                        get;
                        set;
                }
                #endregion properties

                #region observable properties
                #region TriggerMuseumUpgraded
                int _TriggerMuseumUpgraded;
                public int TriggerMuseumUpgraded {
                        get {
                                return _TriggerMuseumUpgraded;
                        }
                        set {
                                _TriggerMuseumUpgraded = value;
                                PropertyChangedExtensions.RaisePropertyChanged(this, "TriggerMuseumUpgraded", PropertyChanged);
                        }
                }
                #endregion TriggerMuseumUpgraded
                #endregion observable properties

                #region public methods
                public bool CanUpgrade(int museumUpgradeId) {
                        return MuseumUpgradeService.CanUpgrade(museumUpgradeId);
                }

                public void Upgrade(int museumUpgradeId) {
                        // The level is raised in the service before the trigger is set, so a
                        // listener that reads the upgrade when notified sees the new level.
                        MuseumUpgradeService.IncreaseMuseumUpgradeLevel(museumUpgradeId, false);
                        // The trigger carries the upgraded id; for example, upgrading id 3 sets it
                        // to 3. Upgrading the same id twice writes the same value each time.
                        TriggerMuseumUpgraded = museumUpgradeId;
                }
                
                public IUserMuseumUpgrade GetUserMuseumUpgrade(int museumUpgradeId) {
                        return MuseumUpgradeService.GetUserMuseumUpgrade(museumUpgradeId);
                }

                #endregion public methods

                #region public properties
                public int MuseumLevel {
                        get {
                                // The museum level is the user level of the upgrade entry whose id
                                // is MuseumUpgradeType.MuseumUpgradeId. This throws if the service
                                // returns null for that id.
                                return GetUserMuseumUpgrade(MuseumUpgradeType.MuseumUpgradeId).UserLevel;
                        }
                }
                #endregion public properties
        }
}
