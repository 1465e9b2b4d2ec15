/*
 * Turns requests to show a map object into changes of observable trigger properties, and listeners
 * subscribed through PropertyChanged react to those changes by loading or unloading what is drawn.
 * SetArtifact and SetDecoration set the display flags and the object to load, while LoadPart and
 * UnloadPart pass a part name straight through. Nothing is rendered here. The controller only
 * stores the latest request in each trigger and announces it by property name, so the string given
 * to each RaisePropertyChanged call must match the property a listener watches.
 */
using System;
using System.ComponentModel;
using LORVAFEN.Models;
using LORVAFEN.Service;
using UnityEngine;

namespace LORVAFEN.Controllers {
        public class MapObjectRenderController : Disposable, IMapObjectRenderController, INotifyPropertyChanged {
                #region events
                public event PropertyChangedEventHandler PropertyChanged;
                #endregion events

                #region observable properties
                #region TriggerLoadArtifact
                IUserArtifact _TriggerLoadArtifact;
                public IUserArtifact TriggerLoadArtifact {
                        get {
                                return _TriggerLoadArtifact;
                        }
                        set {
                                _TriggerLoadArtifact = value;
                                // Every assignment is announced, so listeners learn of a request
                                // from the property name rather than by comparing old and new
                                // values. Each trigger below follows the same pattern.
                                PropertyChangedExtensions.RaisePropertyChanged(this, "TriggerLoadArtifact", PropertyChanged);
                        }
                }
                #endregion TriggerLoadArtifact

                #region TriggerLoadAuctionArtifact
                /// <summary>
                /// Carries artifacts loaded in auction mode. A single SetArtifact call writes
                /// either this trigger or TriggerLoadArtifact, never both.
                /// </summary>
                IUserArtifact _TriggerLoadAuctionArtifact;
                public IUserArtifact TriggerLoadAuctionArtifact {
                        get {
                                return _TriggerLoadAuctionArtifact;
                        }
                        set {
                                _TriggerLoadAuctionArtifact = value;
                                PropertyChangedExtensions.RaisePropertyChanged(this, "TriggerLoadAuctionArtifact", PropertyChanged);
                        }
                }
                #endregion TriggerLoadAuctionArtifact

                #region TriggerLoadDecoration
                IUserDecoration _TriggerLoadDecoration;
                public IUserDecoration TriggerLoadDecoration {
                        get {
                                return _TriggerLoadDecoration;
                        }
                        set {
                                _TriggerLoadDecoration = value;
                                PropertyChangedExtensions.RaisePropertyChanged(this, "TriggerLoadDecoration", PropertyChanged);
                        }
                }
                #endregion TriggerLoadDecoration

                #region TriggerLoadPart
                /// <summary>
                /// Part names to load and unload travel as plain strings and are not checked here,
                /// so an empty or unknown name is passed on as given.
                /// </summary>
                string _TriggerLoadPart;
                public string TriggerLoadPart {
                        get {
                                return _TriggerLoadPart;
                        }
                        set {
                                _TriggerLoadPart = value;
                                PropertyChangedExtensions.RaisePropertyChanged(this, "TriggerLoadPart", PropertyChanged);
                        }
                }
                #endregion TriggerLoadPart

                #region TriggerUnloadPart
                string _TriggerUnloadPart;
                public string TriggerUnloadPart {
                        get {
                                return _TriggerUnloadPart;
                        }
                        set {
                                _TriggerUnloadPart = value;
                                PropertyChangedExtensions.RaisePropertyChanged(this, "TriggerUnloadPart", PropertyChanged);
                        }
                }
                #endregion TriggerUnloadPart

                #region TriggerSetShowAuctionBg
                bool _TriggerSetShowAuctionBg;
                public bool TriggerSetShowAuctionBg {
                        get {
                                return _TriggerSetShowAuctionBg;
                        }
                        set {
                                _TriggerSetShowAuctionBg = value;
                                PropertyChangedExtensions.RaisePropertyChanged(this, "TriggerSetShowAuctionBg", PropertyChanged);
                        }
                }
                #endregion TriggerSetShowAuctionBg

                #region TriggerSetShowChair
                /// <summary>
                /// Says whether a chair goes with the next object. SetArtifact can turn it on only
                /// for Wall artifacts, and SetDecoration always turns it off.
                /// </summary>
                bool _TriggerSetShowChair;
                public bool TriggerSetShowChair {
                        get {
                                return _TriggerSetShowChair;
                        }
                        set {
                                _TriggerSetShowChair = value;
                                PropertyChangedExtensions.RaisePropertyChanged(this, "TriggerSetShowChair", PropertyChanged);
                        }
                }
                #endregion TriggerSetShowChair

                #endregion observable properties

                #region public methods
                public void SetArtifact(IUserArtifact userArtifact, bool isShowAuctionBg = false, bool isShowChair = false, bool isLoadAuction = false) {
                        // Both flags are written before the artifact trigger, so a listener
                        // reacting to the artifact already sees the matching background and chair
                        // settings.
                        TriggerSetShowAuctionBg = isShowAuctionBg;
                        // Reads userArtifact.Type, so a null artifact throws here. The chair is
                        // shown only when it is asked for and the type is exactly "Wall". For
                        // example, isShowChair true with type "Floor" gives false.
                        TriggerSetShowChair = isShowChair && userArtifact.Type == "Wall";
                        // isLoadAuction picks which trigger carries the artifact, so auction views
                        // and normal views can listen to separate properties.
                        if (isLoadAuction) {
                                TriggerLoadAuctionArtifact = userArtifact;
                        }
                        else {
                                TriggerLoadArtifact = userArtifact;
                        }
                        
                }

                public void SetDecoration(IUserDecoration userDecoration) {
                        // The decoration is announced first and the chair flag is cleared
                        // afterwards, which hides a chair left on by an earlier wall artifact.
                        TriggerLoadDecoration = userDecoration;
                        TriggerSetShowChair = false;
                }

                public void LoadPart(string part) {
                        TriggerLoadPart = part;
                }

                public void UnloadPart(string part) {
                        TriggerUnloadPart = part;
                }
                #endregion public methods
        }
}
