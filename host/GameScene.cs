using System;
using System.Collections.Generic;
using System.Linq;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using LORVAFEN.Views;
using Melsatra;
using Melsatra.SocialPlatformService;
using UnityEngine;
using UnityEngine.UI;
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

        /// <summary>The trends that TrendController draws from.</summary>
        private static readonly string[] Trends = { "Fantasy", "Art", "Historical", "Science" };

        /// <summary>Builds the scene in a fresh engine and wakes the GameManager, which starts the game.</summary>
        public static GameManager Build(string dataFolder, bool enableCheat = false)
        {
            EnginePlayer.Reset();
            // a new start gets a new GameLogicController, as in a new process
            typeof(GameLogicController).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            Application.persistentDataPath = dataFolder;

            // the one UIConfig prefab that every UIConfig field of the scene and its prefabs (its own among them) points at
            EnginePlayer.SharedAssets[typeof(UIConfig)] = null; // null: the UIConfig added next, before its prefabs are filled
            UIConfig uiConfig = Resources.Load<GameObject>("UIConfig").AddComponent<UIConfig>();
            FillUIConfig(uiConfig);

            GameObject viewManagerObject = new GameObject("ViewManager");
            viewManagerObject.SetActive(false);
            ViewManager viewManager = viewManagerObject.AddComponent<ViewManager>();
            viewManager.ViewPrefabArr = ViewPrefabs().ToArray();
            FillPrefabContent(viewManager);
            viewManagerObject.SetActive(true);
            viewManager.PanelCacheContainer.SetActive(false); // views parked there are hidden

            // the UI canvas is the scene's root "Canvas", the layer containers under it
            GameObject canvas = viewManager.UICanvasSource.gameObject;
            canvas.name = "Canvas";
            canvas.transform.SetParent(null);
            foreach (GameObject layer in new[] { viewManager.PanelCacheContainer, viewManager.BackLayerContainer, viewManager.PanelLayerContainer,
                                                 viewManager.FrontLayerContainer, viewManager.WaitAnimationFinishContainer })
            {
                layer.transform.SetParent(canvas.transform);
            }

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
            GachaView gachaView = gacha.GetComponent<GachaView>();
            gachaView.GachaElementArray = new[] { 1, 2 }.Select(id =>
            {
                GachaElementView element = Child<GachaElementView>(gacha, "Gacha" + id);
                element.GachaId = id;
                element.Button.onClick.AddPersistentListener(gachaView.OnGachaElementClicked, element);
                return element;
            }).ToArray();

            // the page tabs (the shipped challenge has 2 pages; a spare tab hides)
            GameObject challenge = Prefab(viewManager, ViewState.Challenge);
            ChallengeView challengeView = challenge.GetComponent<ChallengeView>();
            challengeView.ChallengeTabArray = Enumerable.Range(0, 3).Select(i => Child<LORVAFEN.UI.ChallengeTab>(challenge, "Tab" + i)).ToArray();

            // the HUD: the home bar's two groups of four tabs, a tab per tab type, a home image per group and the home button;
            // the income bonus's frames; the challenge button
            HUDView hud = Prefab(viewManager, ViewState.HUD).GetComponent<HUDView>();
            HomeBar homeBar = hud.HomeBar;
            HomeBar.TabType[] tabTypes = Enum.GetValues(typeof(HomeBar.TabType)).Cast<HomeBar.TabType>().Where(t => t != HomeBar.TabType.None).ToArray();
            homeBar.BarArray = Enumerable.Range(0, 2).Select(i =>
            {
                HomeBarTabGroup group = Child<HomeBarTabGroup>(homeBar.gameObject, "TabGroup" + i);
                group.TabArray = tabTypes.Skip(i * 4).Take(4).Select(t =>
                {
                    HomeBarTab tab = Child<HomeBarTab>(group.gameObject, "Tab" + t);
                    tab.TabType = t;
                    return tab;
                }).ToArray();
                return group;
            }).ToArray();
            homeBar.TabArray = homeBar.BarArray.SelectMany(group => group.TabArray).ToArray();
            homeBar.ImageTabHomeArray = Enumerable.Range(0, 2).Select(i => Child<Image>(homeBar.gameObject, "ImageTabHome" + i)).ToArray();
            Wired(homeBar.BtnHome, homeBar.OnHomeButtonClicked);
            hud.IncomeBonusVideoAnimation.SpriteArray = new Sprite[2];
            Button challengeButton = Wired(Child<Button>(hud.gameObject, "BtnChallenge"), hud.OnChallengeClicked);

            // the tap bubbles' bonus colours: one per trend, per reward type (no trend) and the cooldown's default
            TapIncomeTrendConfig[] tapTrendConfigArray = Trends.Concat(new[] { "Coin", "Gem", "Present", "Default" })
                .Select(name => new TapIncomeTrendConfig { Name = name }).ToArray();
            viewManager.EffectManagerSource.TapEffectPrefab.TrendConfigArray = tapTrendConfigArray;
            viewManager.EffectManagerSource.TapCooldownEffectPrefab.TrendConfigArray = tapTrendConfigArray;

            // the tutorial's tooltips, each step's in the order it asks for them, and the buttons they point at
            AuctionEntryView auctionEntry = Prefab(viewManager, ViewState.AuctionEntry).GetComponent<AuctionEntryView>();
            AuctionEntryElementView auctionEntryElement = auctionEntry.AuctionEntryElementViewPrefab;
            Tooltip(auctionEntry.TutorialTooltipGoToAuction, TutorialFlag.GoToAuction, 0);
            Wired(auctionEntryElement.BtnEnter.Button, auctionEntryElement.OnEnterClicked);
            Tooltip(Child<TutorialTooltip>(auctionHud.gameObject, "TutorialTooltipStartAuction"), TutorialFlag.Auction, 0,
                Wired(auctionHud.BtnStartAuction.Button, auctionHud.OnStartAuctionClicked));
            Tooltip(Child<TutorialTooltip>(auctionHud.gameObject, "TutorialTooltipBid"), TutorialFlag.Auction, 1, Wired(auctionHud.BtnBid, auctionHud.OnBidClicked));

            MuseumManageView museumManage = Prefab(viewManager, ViewState.MuseumManageView).GetComponent<MuseumManageView>();
            MuseumManageElementView museumManageElement = museumManage.MuseumManageElementPrefab;
            Tooltip(museumManage.TutorialTooltipGoToPlaceArtifact, TutorialFlag.GoToPlaceArtifact, 0);
            Wired(museumManageElement.BtnArtifact, museumManageElement.OnArtifactClicked);
            ArtifactSwapView artifactSwap = Prefab(viewManager, ViewState.ArtifactSwap).GetComponent<ArtifactSwapView>();
            Tooltip(artifactSwap.TutorialTooltipGoToPlaceArtifact, TutorialFlag.GoToPlaceArtifact, 1);
            Wired(artifactSwap.ArtifactElementPrefab.BtnAddSwapDisplay.Button, artifactSwap.ArtifactElementPrefab.OnButtonClick);

            Tooltip(Child<TutorialTooltip>(hud.gameObject, "TutorialTooltipChallenge"), TutorialFlag.Challenge, 0, challengeButton);
            Tooltip(Child<TutorialTooltip>(challenge, "TutorialTooltipClose"), TutorialFlag.Challenge, 1, Wired(Child<Button>(challenge, "BtnClose"), challengeView.OnClose));
            Tooltip(Child<TutorialTooltip>(gacha, "TutorialTooltipFreeHire"), TutorialFlag.HireCaretaker, 0, gachaView.GachaElementArray[0].Button);

            Tooltip(museumManage.TutorialTooltipAppointCaretaker, TutorialFlag.AppointCaretaker, 0);
            Wired(museumManageElement.BtnCaretaker, museumManageElement.OnCaretakerClicked);
            CaretakerSwapView caretakerSwap = Prefab(viewManager, ViewState.CaretakerSwap).GetComponent<CaretakerSwapView>();
            Tooltip(caretakerSwap.TutorialTooltipAppointCaretaker, TutorialFlag.AppointCaretaker, 1);
            Wired(caretakerSwap.CaretakerElementViewPrefab.BtnAppoint, caretakerSwap.CaretakerElementViewPrefab.OnButtonClick);

            Tooltip(hud.TutorialTooltipBuyRequest, TutorialFlag.FirstRequest, 0);
            Wired(hud.HUDRequestIconPrefab.BtnArea, hud.HUDRequestIconPrefab.OnClick);

            // the settings rows: one per SettingIndex; the cheat buttons: one per cheat (1 to 20); the language buttons: one per language (7)
            GameObject setting = Prefab(viewManager, ViewState.Setting);
            SettingView settingView = setting.GetComponent<SettingView>();
            settingView.SettingElementViews = Enum.GetValues(typeof(SettingElementView.SettingIndex)).Cast<SettingElementView.SettingIndex>().Select(i => SettingRow(setting, i)).ToArray();
            settingView.CheatButton = Enumerable.Range(1, 20).Select(i => Child<Button>(setting, "BtnCheat" + i)).ToArray();
            GameObject language = Prefab(viewManager, ViewState.LanguagePopup);
            language.GetComponent<LanguagePopup>().BtnLanguageArray = Enumerable.Range(1, 7).Select(i => Child<LORVAFEN.UI.UIButton>(language, "BtnLanguage" + i)).ToArray();

            // the request's target/reward cells: up to 3 (MaxRequestTargetOrReward); the buy cell's trend icons lie deeper than blank placeholders go;
            // an info row per kind of target, reward and time that the request screens show
            foreach (ViewState state in new[] { ViewState.Request, ViewState.RequestTapVisitor })
            {
                RequestView requestView = Prefab(viewManager, state).GetComponent<RequestView>();
                requestView.CollectionCellArray = Enumerable.Range(0, 3).Select(i => Child<LORVAFEN.UI.RequestRewardContainer>(requestView.gameObject, "CollectionCell" + i)).ToArray();
                requestView.BuyArtifactContainer = Child<RequestBuyArtifactContainer>(requestView.gameObject, "BuyArtifactContainer");
                requestView.InfoContainerArray = RequestInfoRows(requestView.gameObject);
            }
            foreach (ViewState state in new[] { ViewState.RequestProgress, ViewState.RequestTapVisitorProgress })
            {
                RequestProgressView2 progressView = Prefab(viewManager, state).GetComponent<RequestProgressView2>();
                progressView.InfoContainerArray = RequestInfoRows(progressView.gameObject);
            }

            // the request list row's ticks: one per artifact a PlaceArtifact request names (up to 3)
            RequestPanelElementView requestRow = Prefab(viewManager, ViewState.RequestPanel).GetComponent<RequestPanelView>().ActiveRequestElementViewPrefab;
            requestRow.ImageTickFrameArray = Enumerable.Range(0, 3).Select(i => Child<Image>(requestRow.TickContainer, "ImageTickFrame" + i)).ToArray();
            requestRow.ImageTickArray = Enumerable.Range(0, 3).Select(i => Child<Image>(requestRow.TickContainer, "ImageTick" + i)).ToArray();
        }

        private static RequestInfoContainer[] RequestInfoRows(GameObject prefab)
        {
            return new[] { "TotalArtifact", "Tap", "Artifact", "Coin", "Gem", "RequestTime", "RequestTimeWide", "ExploreArtifact" }.Select(name =>
            {
                RequestInfoContainer row = Child<RequestInfoContainer>(prefab, "Info" + name);
                row.Name = name;
                return row;
            }).ToArray();
        }

        /// <summary>
        /// The UIConfig prefab's icons: one per trend (its art a blank sprite named for it) and one per caretaker job;
        /// a shop card frame per frame_style of the game data.
        /// </summary>
        private static void FillUIConfig(UIConfig uiConfig)
        {
            uiConfig.TrendIconConfigArray = Trends.Select(trend => new UIConfig.TrendIconConfig
            {
                Name = trend,
                Icon = Resources.Load<Sprite>("Trends/" + trend),
                IconSmall = Resources.Load<Sprite>("Trends/Small/" + trend),
            }).ToArray();
            uiConfig.JobIconConfigArray = new[] { CaretakerType.Buyer, CaretakerType.Seller, CaretakerType.Seeker, CaretakerType.Guard }
                .Select(job => new UIConfig.JobIconConfig { Name = job }).ToArray();
            uiConfig.ShopCellBundleConfigArray = new[]
            {
                new UIConfig.ShopBundleCellConfig
                {
                    Name = "Normal",
                    ImageFrameBg = Resources.Load<Sprite>("ShopFrames/Normal"),
                    ImageFrameBg2 = Resources.Load<Sprite>("ShopFrames/Normal2"),
                    TextHighlightColor = Color.white,
                    TextCurrencyColor = Color.white,
                },
            };
        }

        /// <summary>
        /// A tutorial tooltip that a prefab holds: its step's flag and its index; the button it points at, when the prefab
        /// names it rather than the view.
        /// </summary>
        private static void Tooltip(TutorialTooltip tooltip, TutorialFlag flag, int index, Button target = null)
        {
            tooltip.TutorialFlag = flag;
            tooltip.Index = index;
            tooltip.BtnTarget = target ?? tooltip.BtnTarget;
        }

        /// <summary>A button of a prefab, wired to the handler the prefab gives it.</summary>
        private static Button Wired(Button button, UnityEngine.Events.UnityAction handler)
        {
            button.onClick.AddListener(handler);
            return button;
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
