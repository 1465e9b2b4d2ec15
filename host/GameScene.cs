using System;
using System.Collections.Generic;
using System.Linq;
using LORVAFEN.Controllers;
using LORVAFEN.Views;
using Melsatra;
using Melsatra.SocialPlatformService;
using UnityEngine;
using static ViewManager;

namespace Lorvafen.Host
{
    /// <summary>
    /// The scene Unity would load for the game, built in code: its root objects and the fields the start needs.
    /// Scene and prefab content is not written; the engine stand-in fills the rest with blank placeholders.
    /// </summary>
    public static class GameScene
    {
        /// <summary>View states whose prefab carries a view class of another name.</summary>
        private static readonly Dictionary<ViewState, Type> SharedViews = new Dictionary<ViewState, Type>
        {
            { ViewState.AuctionLoading, typeof(LoadingView) },
            { ViewState.RequestProgress, typeof(RequestProgressView2) },
            { ViewState.RequestTapVisitor, typeof(RequestView) },
            { ViewState.RequestTapVisitorProgress, typeof(RequestProgressView2) },
            { ViewState.ThiefCutcene, typeof(ThiefCutsceneView) },
            { ViewState.ScrollTooltipView, typeof(ScrollTooltipPopup) },
            { ViewState.WhatsNewPopup, typeof(PatchNotesPopup) },
        };

        /// <summary>Builds the scene in a fresh engine and wakes the GameManager, which starts the game.</summary>
        public static GameManager Build(string dataFolder, bool enableCheat = false)
        {
            EnginePlayer.Reset();
            Application.persistentDataPath = dataFolder;

            GameObject viewManagerObject = new GameObject("ViewManager");
            viewManagerObject.SetActive(false);
            ViewManager viewManager = viewManagerObject.AddComponent<ViewManager>();
            viewManager.ViewPrefabArr = ViewPrefabs().ToArray();
            viewManagerObject.SetActive(true);
            viewManager.PanelCacheContainer.SetActive(false); // views parked there are hidden

            GameObject mapViewObject = new GameObject("MapView");
            mapViewObject.AddComponent<MapView>();
            mapViewObject.AddComponent<MapVisitorView>();
            mapViewObject.AddComponent<MapTapView>();
            new GameObject("MapObjectRenderView").AddComponent<MapObjectRenderView>();
            new GameObject("FacebookService").AddComponent<FacebookService>();
            new GameObject("IronSourceService").AddComponent<IronSourceService>();
            new GameObject("GameUpdate").AddComponent<GameUpdate>();

            GameObject gameManagerObject = new GameObject("GameManager");
            gameManagerObject.SetActive(false);
            GameManager gameManager = gameManagerObject.AddComponent<GameManager>();
            gameManager.ApplicationSkin = ApplicationSkin.Default;
            gameManager.ApplicationDetailsSettings = new[]
            {
                new GameApplicationDetails
                {
                    SkinName = "Default",
                    ApplicationVersion = "1.0.0",
                    EnableCheat = enableCheat,
                    DefaultAdZoneKey = "rewarded",
                    IronSourceInfo = new GameApplicationDetails.IronSourceInfoData
                    {
                        AppId = "lorvafen",
                        ZoneInfo = new List<GameApplicationDetails.ZoneInfoData>
                        {
                            new GameApplicationDetails.ZoneInfoData { Name = "rewarded", ZoneID = "rewarded" },
                        },
                    },
                },
            };
            gameManagerObject.SetActive(true);
            return gameManager;
        }

        /// <summary>One prefab per view state, carrying the view class of that state.</summary>
        private static IEnumerable<ViewPrefab> ViewPrefabs()
        {
            Type[] viewTypes = typeof(DefaultView).Assembly.GetTypes()
                .Where(t => typeof(DefaultView).IsAssignableFrom(t) && !t.IsAbstract).ToArray();
            foreach (ViewState state in Enum.GetValues(typeof(ViewState)))
            {
                Type viewType;
                if (!SharedViews.TryGetValue(state, out viewType))
                {
                    viewType = viewTypes.FirstOrDefault(t => t.Name == state.ToString() || t.Name == state + "View" || t.Name == state + "Popup");
                }

                if (viewType == null)
                {
                    continue;
                }

                GameObject prefab = Resources.Load<GameObject>("Views/" + state);
                prefab.AddComponent(viewType);
                yield return new ViewPrefab { Name = state.ToString(), State = state, Prefab = prefab };
            }
        }
    }
}
