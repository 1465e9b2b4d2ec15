/*
 * Builds a scrollable popup that lists one auction's collectible pools grouped by tier, then takes
 * it apart and returns its UI pieces to a shared cache when it closes. ShowPopup reads the auction
 * id from its parameters and gets tier-keyed pool data from the auction house controller. It
 * visits tiers from highest to lowest and adds a bar for each, followed by either a content area
 * of cells or an unlock notice, depending on the museum level. Each tier's pieces are kept in
 * CollectionDict, which OnClose walks after the hide animation to return every piece through the
 * Cache methods. Init must run first, because it fills the controllers, config and dictionary that
 * ShowPopup uses.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using UnityEngine;

#endregion

namespace LORVAFEN.Views
{
    /// <inheritdoc />
    /// <summary>
    /// Represents an auction scroll view of available packs.
    /// </summary>
    public class AuctionPoolView : Popup
    {
        /// <summary>
        /// Key under which callers pass the auction id, as a boxed int, in the ShowPopup parameter
        /// dictionary.
        /// </summary>
        public const string AuctionIdKey = "AuctionIdKey";
        public TitleContainer TitleContainer;
        public Transform Content;
        public UIAnimationClip UIAnimation;
        public LORVAFENScrollRect ScrollRect;
        /// <summary>
        /// Kept between showings, so a ShowPopup call without an id reuses the last id, or 0 on
        /// first use.
        /// </summary>
        private int _auctionId;
        private IAuctionHouseController AuctionHouseController { get; set; }
        private IMuseumUpgradeController MuseumUpgradeController { get; set; }
        private UIConfig UIConfig { get; set; }
        /// <summary>
        /// Keyed by tier; holds each tier's bar, content, cells and unlock info so OnClose can hand
        /// them all back to the cache.
        /// </summary>
        public Dictionary<int, CollectionGroup> CollectionDict { get; set; }

        #region Public Functions

        /// <inheritdoc />
        /// <summary>
        /// Inits required parameters for the view.
        /// </summary>
        public override void Init()
        {
            AuctionHouseController = GameLogicController.Instance.AuctionHouseController;
            MuseumUpgradeController = GameLogicController.Instance.MuseumUpgradeController;
            UIConfig = ViewManager.UIConfig;
            CollectionDict = new Dictionary<int, CollectionGroup>();
        }

        /// <inheritdoc />
        /// <summary>
        /// Shows the auction pool view based on the auction identifier passed.
        /// </summary>
        public override void ShowPopup(Dictionary<string, object> param = null)
        {
            // Without the key the previously stored id stays in effect for the title and the data
            // lookup.
            if (param != null && param.ContainsKey(AuctionIdKey))
            {
                // Direct unboxing cast, so the value must be an int; any other type throws
                // InvalidCastException.
                _auctionId = (int) param[AuctionIdKey];
            }

            TitleContainer.SetText(TranslationService.GetTranslatedText($"Auction_{_auctionId}"));
            var poolData = AuctionHouseController.GetUserAuctionPoolData(_auctionId);
            // Highest tier first, so the first bar gets the Gold style, the second Silver and
            // every later one Bronze.
            var tiers = poolData.Keys.OrderByDescending(x => x);
            // Style for the current bar; it advances at the end of each loop pass.
            var poolTier = PoolTier.Gold;
            foreach (var tier in tiers)
            {
                var collectionGroup = new CollectionGroup();
                var collectionBar = GetCollectionBar();
                collectionBar.transform.SetParent(Content);
                collectionBar.transform.localScale = Vector3.one;
                collectionBar.SetName(TranslationService.GetTranslatedText("UI_Collection"));
                collectionBar.SetStyle(poolTier.ToString());
                // A tier is open when the museum level is at least the tier key; at level 3, tiers
                // 1 to 3 open and tier 5 stays locked.
                if (MuseumUpgradeController.MuseumLevel >= tier)
                {
                    // With 4 owned pools out of 6 the bar reads "4/6" and the completion flag is
                    // false; 6 of 6 makes it true.
                    var count = poolData[tier].Count(x => x.IsOwned);
                    var max = poolData[tier].Count;
                    collectionBar.SetAmountText($"{count}/{max}");
                    collectionBar.SetStarShow(true, count == max);
                }
                else
                {
                    collectionBar.SetStarShow(false, false);
                    // Locked tiers show a red translated label instead of a count, and no star.
                    collectionBar.SetAmountText($"<color=red>{TranslationService.GetTranslatedText("UI_Locked")}</color>");
                }

                collectionGroup.Bar = collectionBar;

                // Content is created even for locked tiers so that OnClose caches it with the
                // rest; locked tiers only hide it.
                var collectionContent = GetCollectionContent();
                collectionContent.transform.SetParent(Content);
                collectionContent.transform.localScale = Vector3.one;
                collectionGroup.Content = collectionContent;
                collectionGroup.CellList = new List<CollectionCell>();

                if (MuseumUpgradeController.MuseumLevel >= tier)
                {
                    foreach (var pool in poolData[tier])
                    {
                        var collectionCell = GetCollectionCell();
                        collectionCell.HasHiddenState = true;
                        collectionCell.transform.SetParent(collectionContent.transform);
                        collectionCell.transform.localScale = Vector3.one;
                        collectionCell.SetData(pool);
                        // Clicks go to OnElementClicked, which opens details only for discovered
                        // items.
                        collectionCell.OnClickCB = OnElementClicked;
                        collectionGroup.CellList.Add(collectionCell);
                    }

                    collectionContent.gameObject.SetActive(true);
                }
                else
                {
                    var collectionUnlockInfo = GetCollectionUnlockInfo();
                    // SetParent appends it as the last child of Content, so in child order it
                    // follows this tier's bar and hidden content.
                    collectionUnlockInfo.transform.SetParent(Content.transform);
                    collectionUnlockInfo.transform.localScale = Vector3.one;
                    collectionGroup.UnlockInfo = collectionUnlockInfo;
                    collectionContent.gameObject.SetActive(false);
                    // The "[Amount]" placeholder in the translated text becomes the tier number;
                    // tier 5 puts "5" into the message.
                    collectionUnlockInfo.TextUnlockInfo.text = TranslationService
                        .GetTranslatedText("UI_Collection_UnlockInfo")
                        .Replace("[Amount]", tier.ToString());
                }

                // Add throws if the tier key already exists, so CollectionDict must have been
                // cleared by OnClose before the next showing.
                CollectionDict.Add(tier, collectionGroup);
                // Bronze has no case, so from the third tier on the style stays Bronze.
                switch (poolTier)
                {
                    case PoolTier.Gold:
                        poolTier = PoolTier.Silver;
                        break;
                    case PoolTier.Silver:
                        poolTier = PoolTier.Bronze;
                        break;
                }
            }

            UpdateTranslateText();
            UIAnimation.PlayShowAnimation();
            // Resets the scroll position after all rows have been added.
            ScrollRect.SetScrollToTop();
        }

        /// <inheritdoc />
        /// <summary>
        /// Process back action on the view.
        /// </summary>
        public override void Back()
        {
            base.Back();
            // Back goes through the same animated teardown as the close button.
            OnClose();
        }

        /// <summary>
        /// Handles the onclick for the displayed button.
        /// </summary>
        public void OnDisplayedButtonClick()
        {
            ViewManager.GoToArtifactView();
        }

        /// <summary>
        /// Closes the popup by plaing animation and call back.
        /// </summary>
        public void OnClose()
        {
            // A close request is ignored while UIAnimation is playing, so repeated taps cannot
            // start a second teardown.
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            UIAnimation.PlayHideAnimation(() =>
            {
                // Runs only when the hide animation finishes, so pieces stay visible until then.
                foreach (var collectionGroup in CollectionDict.Values)
                {
                    CacheCollectionBar(collectionGroup.Bar);
                    // Cells are children of their content, so they are cached along with it.
                    if (collectionGroup.Content != null)
                    {
                        CacheCollectionContent(collectionGroup.Content);
                        foreach (var collectionCell in collectionGroup.CellList)
                        {
                            CacheCollectionCell(collectionCell);
                        }
                    }

                    if (collectionGroup.UnlockInfo != null)
                    {
                        CacheCollectionUnlockInfo(collectionGroup.UnlockInfo);
                    }
                }

                // Clearing lets the next ShowPopup add the same tier keys again.
                CollectionDict.Clear();

                ClosePopup();
            });
        }

        /// <summary>
        /// Called when an element of a collection is clicked.
        /// </summary>
        public void OnElementClicked(CollectionCell cell)
        {
            // Clicks on undiscovered items do nothing.
            if (!cell.Data.IsDiscovered) return;
            ViewManager.GoToArtifactDetailView(cell.Data.Id);
        }

        #endregion

        #region Getter Setter Cacher

        /// <summary>
        /// Gets instantiated or reused collection bar.
        /// </summary>
        /// <returns>The collection bar UI.</returns>
        public CollectionBar GetCollectionBar()
        {
            // A null result means no cached bar is free, and a new one is instantiated from the
            // UIConfig prefab.
            var go = CacheManager.GetGameObject("collection_bar");
            if (go != null)
            {
                return go.GetComponent<CollectionBar>();
            }

            return Instantiate(UIConfig.CollectionBarPrefab).GetComponent<CollectionBar>();
        }

        /// <summary>
        /// Caches the collection bar.
        /// </summary>
        /// <param name="collectionBar">The collection bar prefab to cache.</param>
        public void CacheCollectionBar(CollectionBar collectionBar)
        {
            CacheManager.CacheGameObject("collection_bar", collectionBar.gameObject);
        }

        /// <summary>
        /// Gets instantiated or reused collection cell.
        /// </summary>
        /// <returns>The collection bar prefab.</returns>
        public CollectionCell GetCollectionCell()
        {
            var go = CacheManager.GetGameObject("collection_cell");
            if (go != null)
            {
                return go.GetComponent<CollectionCell>();
            }

            // Only newly instantiated cells receive the icon atlas and translation service; cached
            // cells keep the setup from their first creation.
            var cell = Instantiate(UIConfig.CollectionCellPrefab).GetComponent<CollectionCell>();
            cell.Init(ViewManager.GetIconAtlas(), TranslationService);
            return cell;
        }

        /// <summary>
        /// Caches the collection cell.
        /// </summary>
        /// <param name="collectionCell">The collection bar cell to cache.</param>
        public void CacheCollectionCell(CollectionCell collectionCell)
        {
            // Data and callback are cleared so a reused cell carries no stale item or click
            // handler into its next showing.
            collectionCell.SetData(null);
            collectionCell.OnClickCB = null;
            CacheManager.CacheGameObject("collection_cell", collectionCell.gameObject);
        }

        /// <summary>
        /// Gets instantiated or reused collection content.
        /// </summary>
        /// <returns>The collection content prefab.</returns>
        public GameObject GetCollectionContent()
        {
            var go = CacheManager.GetGameObject("collection_content");
            // Same reuse-or-instantiate rule as the other getters, but it returns the bare
            // GameObject because callers need only its transform and active state.
            return go == null
                ? Instantiate(UIConfig.CollectionContentPrefab)
                : go;
        }

        /// <summary>
        /// Caches the collection content.
        /// </summary>
        /// <param name="content">The collection content to cache.</param>
        public void CacheCollectionContent(GameObject content)
        {
            CacheManager.CacheGameObject("collection_content", content);
        }

        /// <summary>
        /// Gets instantiated or reused collection unlock info.
        /// </summary>
        /// <returns>The collection unlock info prefab.</returns>
        public CollectionUnlockInfo GetCollectionUnlockInfo()
        {
            var go = CacheManager.GetGameObject("collection_unlock_info");
            if (go != null)
            {
                return go.GetComponent<CollectionUnlockInfo>();
            }

            return Instantiate(UIConfig.CollectionUnlockInfoPrefab).GetComponent<CollectionUnlockInfo>();
        }

        /// <summary>
        /// Caches the collection unlock info.
        /// </summary>
        /// <param name="collectionUnlockInfo">The collection unlock info to cache.</param>
        public void CacheCollectionUnlockInfo(CollectionUnlockInfo collectionUnlockInfo)
        {
            CacheManager.CacheGameObject("collection_unlock_info", collectionUnlockInfo.gameObject);
        }

        #endregion
    }
}
