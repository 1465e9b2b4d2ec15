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
            // a new start gets a new GameLogicController, as in a new process
            typeof(GameLogicController).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            Application.persistentDataPath = dataFolder;

            GameObject viewManagerObject = new GameObject("ViewManager");
            viewManagerObject.SetActive(false);
            ViewManager viewManager = viewManagerObject.AddComponent<ViewManager>();
            viewManager.ViewPrefabArr = ViewPrefabs().ToArray();
            FillPrefabContent(viewManager);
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

        /// <summary>
        /// The parts of the view prefabs that the views index or loop over and that blank placeholders can't
        /// supply (arrays of a known length, elements with their ids).
        /// </summary>
        private static void FillPrefabContent(ViewManager viewManager)
        {
            // the auction stage: seats for its most NPCs (10) and marks for auction_config.auction_max_items (3)
            AuctionHUDView auctionHud = Prefab(viewManager, ViewState.AuctionHUD).GetComponent<AuctionHUDView>();
            MapAuctionView mapAuction = auctionHud.MapAuctionViewPrefab;
            mapAuction.AuctionNpcPositionArray = new Vector3[10];
            mapAuction.BidResultContainerArray = Enumerable.Range(0, 3).Select(i => new MapAuctionView.BidResultContainer
            {
                ImageBg = Child<SpriteRenderer>(mapAuction.gameObject, "Bg" + i),
                ImageTick = Child<SpriteRenderer>(mapAuction.gameObject, "Tick" + i),
                ImageCross = Child<SpriteRenderer>(mapAuction.gameObject, "Cross" + i),
            }).ToArray();

            // an emoji each for the NPC quips; the result frames: normal, fake, real
            auctionHud.QuipBubblePrefab.PositiveEmojiIconArray = new Sprite[1];
            auctionHud.QuipBubblePrefab.NegativeEmojiIconArray = auctionHud.QuipBubblePrefab.PositiveEmojiIconArray;
            Prefab(viewManager, ViewState.AuctionResult).GetComponent<AuctionResultView>().AuctionResultElementPrefab.StateFrameBgArray = new Sprite[3];

            // the hire buttons: one per shipped gacha (1 free, 2 gem)
            GameObject gacha = Prefab(viewManager, ViewState.Gacha);
            gacha.GetComponent<GachaView>().GachaElementArray = new[] { 1, 2 }.Select(id =>
            {
                GachaElementView element = Child<GachaElementView>(gacha, "Gacha" + id);
                element.GachaId = id;
                return element;
            }).ToArray();

            // the page tabs (the shipped challenge has 2 pages; a spare tab hides)
            GameObject challenge = Prefab(viewManager, ViewState.Challenge);
            challenge.GetComponent<ChallengeView>().ChallengeTabArray = Enumerable.Range(0, 3).Select(i => Child<LORVAFEN.UI.ChallengeTab>(challenge, "Tab" + i)).ToArray();

            // the settings rows: one per SettingIndex; the language buttons: one per language (7)
            GameObject setting = Prefab(viewManager, ViewState.Setting);
            setting.GetComponent<SettingView>().SettingElementViews = Enum.GetValues(typeof(SettingElementView.SettingIndex)).Cast<SettingElementView.SettingIndex>().Select(i => SettingRow(setting, i)).ToArray();
            GameObject language = Prefab(viewManager, ViewState.LanguagePopup);
            language.GetComponent<LanguagePopup>().BtnLanguageArray = Enumerable.Range(1, 7).Select(i => Child<LORVAFEN.UI.UIButton>(language, "BtnLanguage" + i)).ToArray();

            // the request's target/reward cells: up to 3 (MaxRequestTargetOrReward); the buy cell's trend icons lie deeper than blank placeholders go
            foreach (ViewState state in new[] { ViewState.Request, ViewState.RequestTapVisitor })
            {
                RequestView requestView = Prefab(viewManager, state).GetComponent<RequestView>();
                requestView.CollectionCellArray = Enumerable.Range(0, 3).Select(i => Child<LORVAFEN.UI.RequestRewardContainer>(requestView.gameObject, "CollectionCell" + i)).ToArray();
                requestView.BuyArtifactContainer = Child<RequestBuyArtifactContainer>(requestView.gameObject, "BuyArtifactContainer");
            }
        }

        private static GameObject Prefab(ViewManager viewManager, ViewState state)
        {
            return viewManager.ViewPrefabArr.First(p => p.State == state).Prefab;
        }

        /// <summary>A row of the settings prefab; the music, sound and notification rows are on/off rows.</summary>
        private static SettingElementView SettingRow(GameObject prefab, SettingElementView.SettingIndex index)
        {
            bool onOff = index == SettingElementView.SettingIndex.Music || index == SettingElementView.SettingIndex.Sound || index == SettingElementView.SettingIndex.Notification;
            SettingElementView row = onOff ? Child<SettingOnOffElementView>(prefab, index.ToString()) : Child<SettingElementView>(prefab, index.ToString());
            row.Index = index;
            return row;
        }

        private static T Child<T>(GameObject parent, string name) where T : Component
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child.AddComponent<T>();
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
