/*
 * Base view for avatar collections that recycles avatar cells through the cache manager under one
 * key. Cells taken with GetCell are meant to be kept in CellList, because OnLeaveView resets and
 * caches exactly the cells in that list and then empties it.
 */
using System.Collections.Generic;
using LORVAFEN.Controllers;
using LORVAFEN.Service;
using LORVAFEN.UI;
using UnityEngine;

namespace LORVAFEN.Views
{
    public class DefaultAvatarCollectionView : DefaultView
    {
        public UIConfig UIConfig;

        public List<AvatarCell> CellList { get; set; }

        public override void OnEnterView(Dictionary<string, object> param = null)
        {
            base.OnEnterView(param);

            if (CellList == null)
            {
                CellList = new List<AvatarCell>();
            }
        }
        public override void OnLeaveView()
        {
            base.OnLeaveView();

            foreach (var item in CellList)
            {
                CacheCell(item);
            }
            CellList.Clear();
        }


        public virtual void OnElementClicked(AvatarCell obj)
        {
            
        }

        public AvatarCell GetCell()
        {
            // A cached cell was initialised when it was first created, so only new instances get
            // Init.
            GameObject go = CacheManager.GetGameObject("avatar_collection_cell");
            if (go != null)
            {
                return go.GetComponent<AvatarCell>();
            }

            AvatarCell cell = Instantiate(UIConfig.AvatarCellPrefab).GetComponent<AvatarCell>();
            cell.Init(ViewManager.GetIconAtlas(), TranslationService);
            return cell;
        }

        public void CacheCell(AvatarCell cell)
        {
            // Data, click callback and busy check are cleared so a reused cell carries nothing
            // from its last use.
            cell.SetData(null, AvatarCell.ModeEnum.Collection);
            cell.OnClickCB = null;
            cell.SetCheckBusyState(null);
            CacheManager.CacheGameObject("avatar_collection_cell", cell.gameObject);
        }
    } 
}
