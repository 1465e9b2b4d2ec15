/*
 * Keeps on-screen tap effects pinned to the map objects they belong to. Visitor, income and
 * cooldown triggers from the controllers create or remove effects through the effect manager. Each
 * live pair of TapContainer and effect is recorded in two mirror dictionaries plus a list that
 * Update walks every frame. Update moves each effect to its target's canvas position and ticks it
 * once per second. Clicks, despawns and map reloads all go through Assign and Unassign so the
 * three collections stay in step.
 */
using System.Collections.Generic;
using Melsatra;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using UnityEngine;

namespace LORVAFEN.Views
{
    public class MapTapView : DisposableMono
    {
        /// <summary>
        /// Maps container to effect; together with _effectToMapObjectDict and
        /// _mapObjectToEffectList it holds the same pairs, and within this class only Assign and
        /// Unassign write to them.
        /// </summary>
        private Dictionary<TapContainer, TapEffectBase> _mapObjectToEffectDict;
        /// <summary>
        /// Holds the same containers as the dictionary keys, kept as a list so Update walks them in
        /// insertion order.
        /// </summary>
        private List<TapContainer> _mapObjectToEffectList;
        private Dictionary<TapEffectBase, TapContainer> _effectToMapObjectDict;
        private RectTransform _canvas;
        private Camera _mapCamera;
        private IMapView MapView { get; set; }
        private IEffectManager EffectManager { get; set; }
        public IIncomeController IncomeController { get; set; }
        public ITapVisitorController TapVisitorController { get; set; }
        public ITapUIController TapUIController { get; set; }
        public IMapController MapController { get; set; }

        /// <summary>
        /// Seconds accumulated toward the next one-second tick in Update; the remainder carries
        /// over after each tick.
        /// </summary>
        private float _tickTimePassed;

        /// <summary>
        /// Created on first access, so handlers that run before any effect exists still see an
        /// empty map.
        /// </summary>
        private Dictionary<TapContainer, TapEffectBase> MapObjectToEffectDict
        {
            get
            {
                if (_mapObjectToEffectDict == null)
                {
                    _mapObjectToEffectDict = new Dictionary<TapContainer, TapEffectBase>();
                }
                return _mapObjectToEffectDict;
            }
        }
        public List<TapContainer> MapObjectToEffectList
        {
            get
            {
                if (_mapObjectToEffectList == null)
                {
                    _mapObjectToEffectList = new List<TapContainer>();
                }
                return _mapObjectToEffectList;
            }
        }
        private Dictionary<TapEffectBase, TapContainer> EffectToMapObjectDict
        {
            get
            {
                if (_effectToMapObjectDict == null)
                {
                    _effectToMapObjectDict = new Dictionary<TapEffectBase, TapContainer>();
                }
                return _effectToMapObjectDict;
            }
        }
        /// <summary>
        /// Defaults to false, so effects created before the first visibility trigger start hidden.
        /// </summary>
        public bool IsVisible { get; protected set; }
        private const float TickTime = 1f;

        /// <summary>
        /// Stores the collaborators and subscribes each income, visitor, UI and map trigger to its
        /// handler; the subscriptions go through AddDisposable so they are released with the view.
        /// </summary>
        public void Init(IMapView mapView, RectTransform canvasRect, Camera mapCamera, IEffectManager effectManager, IIncomeController incomeController, ITapVisitorController tapVisitorController, ITapUIController tapUIController, IMapController mapController)
        {
            MapView = mapView;
            _canvas = canvasRect;
            _mapCamera = mapCamera;
            IncomeController = incomeController;
            TapVisitorController = tapVisitorController;
            TapUIController = tapUIController;
            EffectManager = effectManager;
            MapController = mapController;
            
            AddDisposable(PropertyWeakSubscription.Subscribe(IncomeController, () => IncomeController.TriggerSpawnTapEffect, OnSpawnTapIncomeEffect));
            AddDisposable(PropertyWeakSubscription.Subscribe(IncomeController, () => IncomeController.TriggerDespawnTapEffect, OnDespawnTapIncomeEffect));
            AddDisposable(PropertyWeakSubscription.Subscribe(IncomeController, () => IncomeController.TriggerRefreshTapIncomeTime, OnRefreshTapIncomeEffect));         
            AddDisposable(PropertyWeakSubscription.Subscribe(TapVisitorController, () => TapVisitorController.TriggerSpawnTapEffect, OnSpawnTapVisitorEffect));
            AddDisposable(PropertyWeakSubscription.Subscribe(TapVisitorController, () => TapVisitorController.TriggerDespawnTapEffect, OnDespawnTapVisitorEffect));

            AddDisposable(PropertyWeakSubscription.Subscribe(TapUIController, () => TapUIController.TriggerVisibilityChanged, OnUIVisibilityChanged));

			AddDisposable(PropertyWeakSubscription.Subscribe(MapController, () => MapController.TriggerLoadMapArtifact, OnMapArtifactLoaded));
			AddDisposable(PropertyWeakSubscription.Subscribe(MapController, () => MapController.TriggerLoadMapDecoration, OnMapDecorationLoaded));
        }

        public void OnSpawnTapVisitorEffect()
        {
            CreateTapEffect(TapVisitorController.TriggerSpawnTapEffect);
        }

        public void OnDespawnTapVisitorEffect()
        {
            OnDespawnTapEffect(TapVisitorController.TriggerDespawnTapEffect);
        }

        public void OnSpawnTapIncomeEffect()
        {
            CreateTapEffect(IncomeController.TriggerSpawnTapEffect);
        }

        public void OnDespawnTapIncomeEffect()
        {
            OnDespawnTapEffect(IncomeController.TriggerDespawnTapEffect);
        }

        /// <summary>
        /// Routes by type: visitor and income effects are despawned through one manager call and
        /// cooldown effects through another; any other type is ignored without a log.
        /// </summary>
        public void OnDespawnTapEffect(TapContainer param)
        {
            if (param == null)
            {
                Debug.LogError("OnDespawnTapEffect param was null");
                return;
            }

            switch (param.Type)
            {
                case TapContainer.TapType.TapVisitor:
                case TapContainer.TapType.TapIncome:
                    RemoveTapEffect(param);
                    break;
                case TapContainer.TapType.Cooldown:
                    RemoveTapCooldownEffect(param);
                    break;
            }
        }

        /// <summary>
        /// With frames of 0.4 s the counter reads 0.4, 0.8, 1.2. At 1.2 it ticks once and keeps
        /// 0.2, so ticks average one per second even with uneven frames.
        /// </summary>
        public void Update()
        {
            bool refreshEffect = false;
            _tickTimePassed += Time.deltaTime;
            if (_tickTimePassed >= TickTime)
            {
                _tickTimePassed -= TickTime;
                refreshEffect = true;
            }

            foreach (TapContainer mapObject in MapObjectToEffectList)
            {
                // A container without a Target leaves its effect where it is, but the effect still
                // receives ticks.
                if (mapObject.Target != null)
                {
                    MapObjectToEffectDict[mapObject].transform.localPosition = WorldToCanvasPosition(_canvas, _mapCamera, mapObject.Target.TapEffectPosition);
                }
                if (refreshEffect)
                {
                    // Each tick passes the fixed TickTime of 1, not the real elapsed time.
                    MapObjectToEffectDict[mapObject].OnUpdateElement(TickTime);
                }
            }
        }

        /// <summary>
        /// Refreshes only containers that carry TapIncomeData; all others are skipped.
        /// </summary>
        private void OnRefreshTapIncomeEffect()
        {
            foreach (var tapObject in MapObjectToEffectDict.Keys)
            {
                if (tapObject.TapIncomeData != null)
                {
                    MapObjectToEffectDict[tapObject].Refresh();
                }
            }
        }

        /// <summary>
        /// Returns a position relative to the canvas pivot. For example, a point at the viewport
        /// centre on a 1100 x 500 canvas with pivot (0.5, 0.5) gives (550, 250) minus (550, 250),
        /// which is (0, 0), the canvas centre.
        /// </summary>
        public static Vector2 WorldToCanvasPosition(RectTransform canvas, Camera camera, Vector3 position)
        {
            //Vector position (percentage from 0 to 1) considering camera size.
            //For example (0,0) is lower left, middle is (0.5,0.5)
            Vector2 canvasPosition = camera.WorldToViewportPoint(position);

            //Calculate position considering our percentage, using our canvas size
            //So if canvas size is (1100,500), and percentage is (0.5,0.5), current value will be (550,250)
            canvasPosition.x *= canvas.sizeDelta.x;
            canvasPosition.y *= canvas.sizeDelta.y;

            //The result is ready, but, this result is correct if canvas recttransform pivot is 0,0
            //If pivot is not (0,0), you have to add or subtract amount from the canvasPosition
            //This does not consider canvas scale or rotation values
            canvasPosition.x -= canvas.sizeDelta.x * canvas.pivot.x;
            canvasPosition.y -= canvas.sizeDelta.y * canvas.pivot.y;

            return canvasPosition;
        }

        /// <summary>
        /// Applies the new flag to every current effect; CreateTapEffect reads the same flag for
        /// effects made later.
        /// </summary>
        public void OnUIVisibilityChanged()
        {
            IsVisible = TapUIController.TriggerVisibilityChanged;
            foreach (var effect in MapObjectToEffectDict.Values)
            {
                effect.gameObject.SetActive(IsVisible);
            }
        }

        #region Effects

        /// <summary>
        /// The visitor branch does not touch Target, so the container keeps whatever Target it
        /// arrived with. Income and cooldown branches look up a Target by ExhibitId first, and by
        /// DecorationType only when the id gives no match.
        /// </summary>
        public void CreateTapEffect(TapContainer tapContainer)
        {
            if (tapContainer != null)
            {
                TapEffectBase effect = null;

                switch (tapContainer.Type)
                {
                    case TapContainer.TapType.TapVisitor:
                        effect = EffectManager.CreateTapEffect();
                        ((TapEffect)effect).SetData(tapContainer, OnTapEffectClicked, EffectManager.DespawnTapEffect, null);
                        break;
                    case TapContainer.TapType.TapIncome:
                        effect = EffectManager.CreateTapEffect();
                        ((TapEffect)effect).SetData(tapContainer, OnTapEffectClicked, EffectManager.DespawnTapEffect, null);
                        // An id of 0 or less, or one not in the artifact map, falls through to the
                        // decoration lookup; if neither matches, Target keeps its previous value.
                        if (tapContainer.ExhibitId > 0 && MapView.MapTapArtifactDict.ContainsKey(tapContainer.ExhibitId))
                        {
                            tapContainer.Target = MapView.MapTapArtifactDict[tapContainer.ExhibitId];
                        }
                        else if (tapContainer.DecorationType != null && MapView.MapTapDecorationDict.ContainsKey(tapContainer.DecorationType))
                        {
                            tapContainer.Target = MapView.MapTapDecorationDict[tapContainer.DecorationType];
                        }
                        break;
                    case TapContainer.TapType.Cooldown:
                        effect = EffectManager.CreateTapCooldownEffect();
                        ((TapCooldownEffect)effect).SetData(tapContainer, OnTapCooldownEffectClicked, EffectManager.DespawnTapCooldownEffect);
                        if (tapContainer.ExhibitId > 0 && MapView.MapTapArtifactDict.ContainsKey(tapContainer.ExhibitId))
                        {
                            tapContainer.Target = MapView.MapTapArtifactDict[tapContainer.ExhibitId];
                        }
                        else if (tapContainer.DecorationType != null && MapView.MapTapDecorationDict.ContainsKey(tapContainer.DecorationType))
                        {
                            tapContainer.Target = MapView.MapTapDecorationDict[tapContainer.DecorationType];
                        }
                        break;
                    // Unknown types return before Assign, so nothing is recorded.
                    default:
                        Debug.LogError($"create tap effect failed: type = {tapContainer.Type}");
                        return;
                }

                tapContainer.Effect = effect;
                // Matches the current UI visibility so a new effect does not appear while the
                // layer is hidden.
                effect.gameObject.SetActive(IsVisible);
                // If either the container or the effect is already paired, Assign logs and leaves
                // the maps unchanged.
                Assign(tapContainer, effect);
            }
            else
            {
                Debug.LogError("create tap effect failed: tapContainer is null");
            }
        }

        /// <summary>
        /// Despawns through the manager, then drops the pair; a null or unpaired target only logs.
        /// </summary>
        public void RemoveTapEffect(TapContainer target)
        {
            if (target != null && HasEffect(target))
            {
                TapEffectBase effect = MapObjectToEffectDict[target];
                EffectManager.DespawnTapEffect(effect);
                Unassign(target, effect);
            }
            else
            {
                Debug.LogError($"tried to remove tap effect target but not found: {target}");
            }
        }

        /// <summary>
        /// Same as RemoveTapEffect, but uses the cooldown despawn call, matching how cooldown
        /// effects are created.
        /// </summary>
        public void RemoveTapCooldownEffect(TapContainer target)
        {
            if (target != null && HasEffect(target))
            {
                TapEffectBase effect = MapObjectToEffectDict[target];
                EffectManager.DespawnTapCooldownEffect(effect);
                Unassign(target, effect);
            }
            else
            {
                Debug.LogError($"tried to remove tap cooldown effect target but not found: {target}");
            }
        }

        /// <summary>
        /// Plays the click feedback and shows the gain-currency effect 50 units above the effect,
        /// using the container's callback, message and icon. It then runs OnClickedCb and unpairs
        /// the effect; this method makes no despawn call.
        /// </summary>
        public void OnTapEffectClicked(TapEffectBase effect)
        {
            effect.PlayClickedAnimation();
            Vector3 effectPosition = effect.transform.position + new Vector3(0, 50f, 0);
            EffectManager.PlayGainCurrencyEffect(effectPosition, effect.TapContainer, effect.TapContainer.FinishAnimationCb, effect.TapContainer.Message, effect.TapContainer.Icon);
            TapContainer tapObj = effect.TapContainer;

            if (tapObj.OnClickedCb != null)
            {
                tapObj.OnClickedCb(tapObj);
            }
            Unassign(tapObj, effect);
        }

        /// <summary>
        /// Same as OnTapEffectClicked but without the currency effect.
        /// </summary>
        public void OnTapCooldownEffectClicked(TapEffectBase effect)
        {
            effect.PlayClickedAnimation();
            TapContainer tapObj = effect.TapContainer;

            if (tapObj.OnClickedCb != null)
            {
                tapObj.OnClickedCb(tapObj);
            }
            Unassign(tapObj, effect);
        }

        #region Assignment

        /// <summary>
        /// Finds the partner from the container side; a missing pair only logs.
        /// </summary>
        public void UnassignEffect(TapContainer target)
        {
            if (HasEffect(target))
            {
                TapEffectBase effect = MapObjectToEffectDict[target];
                Unassign(target, effect);
            }
            else
            {
                Debug.LogError(string.Format("failed to unassign tapObject: {0}", target.Type));
            }
        }

        /// <summary>
        /// Finds the partner from the effect side; a missing pair only logs.
        /// </summary>
        public void UnassignEffect(TapEffectBase effect)
        {
            if (HasTarget(effect))
            {
                TapContainer target = EffectToMapObjectDict[effect];
                Unassign(target, effect);
            }
            else
            {
                Debug.LogError(string.Format("failed to unassign effect: {0}", effect.TapContainer.Type));
            }
        }

        /// <summary>
        /// Checks both directions before adding, so one effect cannot serve two containers and one
        /// container cannot hold two effects; on a clash it logs and adds nothing.
        /// </summary>
        private void Assign(TapContainer target, TapEffectBase effect)
        {
            if (EffectToMapObjectDict.ContainsKey(effect))
            {
                Debug.LogError(string.Format("Effect already assigned: {0}", effect.name));
                return;
            }
            if (MapObjectToEffectDict.ContainsKey(target))
            {
                Debug.LogError(string.Format("TapContainer already assigned: {0}", target.Type));
                return;
            }

            EffectToMapObjectDict.Add(effect, target);
            MapObjectToEffectDict.Add(target, effect);
            MapObjectToEffectList.Add(target);
        }

        /// <summary>
        /// Logs missing entries but still removes from all three collections. Removing an absent
        /// key or item does nothing, so a half-recorded pair is cleared too.
        /// </summary>
        private void Unassign(TapContainer target, TapEffectBase effect)
        {
            if(!EffectToMapObjectDict.ContainsKey(effect) )
            {
                Debug.LogError(string.Format("remove effect failed: {0}", effect.name));
            }
            if (!MapObjectToEffectDict.ContainsKey(target))
            {
                Debug.LogError(string.Format("remove tap object failed: {0}", target.Type));
            }
            EffectToMapObjectDict.Remove(effect);
            MapObjectToEffectDict.Remove(target);
            MapObjectToEffectList.Remove(target);
        }
        #endregion

        public bool HasEffect(TapContainer target)
        {
            return MapObjectToEffectDict.ContainsKey(target);
        }

        public bool HasTarget(TapEffectBase effect)
        {
            return EffectToMapObjectDict.ContainsKey(effect);
        }
        #endregion
        /// <summary>
        /// When an artifact loads, every tracked container whose ExhibitId equals the loaded
        /// ExhibitIndex is repointed at the artifact map's entry. That entry is expected to already
        /// be present.
        /// </summary>
        public void OnMapArtifactLoaded()
        {
            IUserMapArtifact param = MapController.TriggerLoadMapArtifact;
			foreach(var mapObject in MapObjectToEffectDict.Keys){
				if(mapObject.ExhibitId == param.ExhibitIndex){
					mapObject.Target = MapView.MapTapArtifactDict[mapObject.ExhibitId];
				}
			}
        }

		/// <summary>
		/// When a decoration loads, containers are repointed the same way, matching on
		/// DecorationType.
		/// </summary>
		public void OnMapDecorationLoaded()
		{
            IUserMapDecoration param = MapController.TriggerLoadMapDecoration;
			foreach(var mapObject in MapObjectToEffectDict.Keys){
				if(mapObject.DecorationType == param.Type){
					mapObject.Target = MapView.MapTapDecorationDict[mapObject.DecorationType];
				}
			}
		}
    }
}
