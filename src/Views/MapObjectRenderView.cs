/*
 * Preview view that shows one map object at a time under MapArea, driven by trigger properties on
 * its render controller. Each artifact or decoration trigger destroys the current object and
 * builds the new one. Part, background and chair triggers only toggle what is already there.
 * Artifacts are set up in their auction pose, whether they come from the map prefab or the auction
 * prefab; decorations are placed at the origin as built.
 */
using Melsatra;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using UnityEngine;

namespace LORVAFEN.Views
{
    /// <summary>
    /// Map object renderer view
    /// </summary>    
    public class MapObjectRenderView : MapView
    {
        public SpriteRenderer ImageAuctionBg;
        public SpriteRenderer ImageChair;

        private MapDecoration _currentObject;
        
        private IMapObjectRenderController MapObjectRenderController { get; set; }

        /// <summary>
        /// Must run before any trigger fires; each subscription pairs a controller trigger with the
        /// handler that reads it and is registered through AddDisposable, so it is released with
        /// the view.
        /// </summary>
        public void Init(IMapObjectRenderController mapObjectRenderContrlller)
        {
            MapObjectRenderController = mapObjectRenderContrlller;

            AddDisposable(PropertyWeakSubscription.Subscribe(MapObjectRenderController, () => MapObjectRenderController.TriggerLoadArtifact, OnSetRenderArtifact));
            AddDisposable(PropertyWeakSubscription.Subscribe(MapObjectRenderController, () => MapObjectRenderController.TriggerLoadAuctionArtifact, OnSetRenderAuctionArtifact));
            AddDisposable(PropertyWeakSubscription.Subscribe(MapObjectRenderController, () => MapObjectRenderController.TriggerLoadDecoration, OnSetRenderDecoration));
            AddDisposable(PropertyWeakSubscription.Subscribe(MapObjectRenderController, () => MapObjectRenderController.TriggerLoadPart, OnLoadPart));
            AddDisposable(PropertyWeakSubscription.Subscribe(MapObjectRenderController, () => MapObjectRenderController.TriggerUnloadPart, OnUnloadPart));            
            AddDisposable(PropertyWeakSubscription.Subscribe(MapObjectRenderController, () => MapObjectRenderController.TriggerSetShowAuctionBg, SetShowAuctionBg));            
            AddDisposable(PropertyWeakSubscription.Subscribe(MapObjectRenderController, () => MapObjectRenderController.TriggerSetShowChair, SetShowChair));
        }

        public void OnSetRenderArtifact()
        {
            // A null trigger value passes a null prefab, which only clears the current object.
            SetRenderArtifact(MapObjectRenderController.TriggerLoadArtifact?.Prefab);
        }

        public void OnSetRenderAuctionArtifact()
        {
            // Unlike the map path, the trigger value is dereferenced directly, so it must not be
            // null here.
            SetRenderArtifact(MapObjectRenderController.TriggerLoadAuctionArtifact.AuctionPrefab);
        }

        /// <summary>
        /// Destroys the previous object first so only one is kept. It then builds the artifact with
        /// Fake-pattern parts hidden, the Real part shown and no trend sign. Finally it applies the
        /// same auction offset and scale as MapDecoration.SetDisplayInAuction.
        /// </summary>
        private void SetRenderArtifact(string prefab)
        {
            if (_currentObject != null)
            {
                Destroy(_currentObject.gameObject);
                _currentObject = null;
            }

            if (prefab != null)
            {
                _currentObject = CreateArtifact(prefab);

                _currentObject.HideFakePatternParts();
                _currentObject.SetPart(MapDecoration.RealPart, true);
                _currentObject.TrendSign.gameObject.SetActive(false);
                _currentObject.transform.parent = MapArea;
                _currentObject.transform.localPosition = Vector3.zero;
                _currentObject.DisplayObject.localPosition = new Vector3(0, _currentObject.AuctionDisplayY, 0);
                _currentObject.DisplayObject.localScale = new Vector3(_currentObject.AuctionScale, _currentObject.AuctionScale, 1.0f);
            }
        }

        /// <summary>
        /// Does nothing while no object is shown; the trigger value is the part name, which SetPart
        /// matches exactly.
        /// </summary>
        public void OnLoadPart()
        {
            if (_currentObject != null)
            {
                _currentObject.SetPart(MapObjectRenderController.TriggerLoadPart, true);
            }
        }

        /// <summary>
        /// Mirror of OnLoadPart that hides the named part instead of showing it.
        /// </summary>
        public void OnUnloadPart()
        {
            if (_currentObject != null)
            {
                _currentObject.SetPart(MapObjectRenderController.TriggerUnloadPart, false);
            }
        }

        /// <summary>
        /// Uses the same replace-then-create order as the artifact path, but the decoration keeps
        /// its prefab parts, trend sign and display transform as built.
        /// </summary>
        public void OnSetRenderDecoration()
        {
            IUserDecoration item = MapObjectRenderController.TriggerLoadDecoration;

            if (_currentObject != null)
            {
                Destroy(_currentObject.gameObject);
                _currentObject = null;
            }
            if (item != null)
            {
                _currentObject = CreateDecoration(item.Prefab);                
                _currentObject.transform.parent = MapArea;
                _currentObject.transform.localPosition = Vector3.zero;
            }
        }

        public void SetShowAuctionBg()
        {
            // The trigger value is a bool that directly sets the background's active state.
            ImageAuctionBg.gameObject.SetActive(MapObjectRenderController.TriggerSetShowAuctionBg);
        }

        public void SetShowChair()
        {
            ImageChair.gameObject.SetActive(MapObjectRenderController.TriggerSetShowChair);
        }
    }
}
