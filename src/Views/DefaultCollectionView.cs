/*
 * Base view for grouped collections that recycles four kinds of UI pieces: bars, content
 * containers, cells and unlock info panels. Each kind goes through the cache manager under its own
 * key. Groups are kept in CollectionDict by integer key, and OnLeaveView hands every piece of
 * every group back to the cache before clearing the dictionary. Subclasses should therefore
 * register every piece they take there.
 */
using System.Collections.Generic;
using LORVAFEN.Controllers;
using LORVAFEN.Service;
using LORVAFEN.UI;
using UnityEngine;

namespace LORVAFEN.Views
{
    public class DefaultCollectionView : DefaultView
    {
        public UIConfig UIConfig;

        /// <summary>
        /// Groups by integer key; each holds a bar, an optional content object with its cells, and
        /// an optional unlock info panel.
        /// </summary>
        public Dictionary<int, CollectionGroup> CollectionDict { get; set; }

        public override void OnEnterView(Dictionary<string, object> param = null)
        {
            base.OnEnterView(param);

            if (CollectionDict == null)
            {
                CollectionDict = new Dictionary<int, CollectionGroup>();
            }
        }

        public override void OnLeaveView()
        {
            base.OnLeaveView();

            // Bars are always cached. Cells are returned only through their group's content, so a
            // group with null Content has its CellList left alone.
            foreach (var item in CollectionDict.Values)
            {
                CacheCollectionBar(item.Bar);
                if (item.Content != null)
                {
                    CacheCollectionContent(item.Content);

                    foreach (var cell in item.CellList)
                    {
                        CacheCollectionCell(cell);
                    }
                }

                if (item.UnlockInfo != null)
                {
                    CacheCollectionUnlockInfo(item.UnlockInfo);
                }
            }
            CollectionDict.Clear();
        }

        public virtual void OnElementClicked(CollectionCell obj)
        {

        }

        #region Recycle Cell

        /// <summary>
        /// Each Get method returns a cached object for its key when one exists and otherwise
        /// instantiates the matching prefab from UIConfig.
        /// </summary>
        public CollectionBar GetCollectionBar()
        {
            GameObject go = CacheManager.GetGameObject("collection_bar");
            if (go != null)
            {
                return go.GetComponent<CollectionBar>();
            }

            return Instantiate(UIConfig.CollectionBarPrefab).GetComponent<CollectionBar>();
        }

        public void CacheCollectionBar(CollectionBar collectionBar)
        {
            // Bars go back to the cache without any reset, unlike cells.
            CacheManager.CacheGameObject("collection_bar", collectionBar.gameObject);
        }

        #endregion

        #region Recycle CollectionCell

        public CollectionCell GetCollectionCell()
        {
            GameObject go = CacheManager.GetGameObject("collection_cell");
            if (go != null)
            {
                return go.GetComponent<CollectionCell>();
            }

            CollectionCell cell = Instantiate(UIConfig.CollectionCellPrefab).GetComponent<CollectionCell>();
            // Only freshly instantiated cells are initialised; cached ones keep their earlier
            // initialisation.
            cell.Init(ViewManager.GetIconAtlas(), TranslationService);
            return cell;
        }

        public void CacheCollectionCell(CollectionCell collectionCell)
        {
            // Clearing data and the click callback keeps a reused cell from showing or reporting
            // an old item.
            collectionCell.SetData(null);
            collectionCell.OnClickCB = null;
            CacheManager.CacheGameObject("collection_cell", collectionCell.gameObject);
        }

        #endregion

        #region Recycle CollectionContent

        public GameObject GetCollectionContent()
        {
            GameObject go = CacheManager.GetGameObject("collection_content");
            if (go == null)
            {
                // Content is a plain GameObject, so no component lookup or setup is done.
                go = Instantiate(UIConfig.CollectionContentPrefab);
            }

            return go;
        }

        public void CacheCollectionContent(GameObject content)
        {
            CacheManager.CacheGameObject("collection_content", content);
        }

        #endregion

        #region Recycle CollectionUnlockInfo

        public CollectionUnlockInfo GetCollectionUnlockInfo()
        {
            GameObject go = CacheManager.GetGameObject("collection_unlock_info");
            if (go != null)
            {
                return go.GetComponent<CollectionUnlockInfo>();
            }

            return Instantiate(UIConfig.CollectionUnlockInfoPrefab).GetComponent<CollectionUnlockInfo>();
        }

        public void CacheCollectionUnlockInfo(CollectionUnlockInfo collectionUnlockInfo)
        {
            CacheManager.CacheGameObject("collection_unlock_info", collectionUnlockInfo.gameObject);
        }

        #endregion
    } 
}
