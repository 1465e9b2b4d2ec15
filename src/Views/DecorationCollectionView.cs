/*
 * Builds a collection screen of decorations grouped by type. On the first entry it groups the
 * user's decorations by Type. For each customizable type it creates a header bar showing the
 * owned/total count and a content block with one cell per decoration. Later entries reuse those
 * objects and only refresh each cell. Clicking a cell opens that decoration's detail view, and a
 * running UI animation blocks clicks, the displayed button and closing.
 */
using System.Collections.Generic;
using System.Linq;
using LORVAFEN.UI;
using UnityEngine;
using LORVAFEN.Controllers;
using LORVAFEN.Models;

namespace LORVAFEN.Views
{
    public class DecorationCollectionView : DefaultView
    {
        public CollectionCell PhotoFramePrefab;
        public CollectionBar CollectionBarPrefab;
        public GameObject CollectionContentPrefab;
        public Transform Content;
        public UIAnimationClip UIAnimation;
        public LORVAFENScrollRect ScrollRect;

        /// <summary>
        /// Assigned in Init. Init must run before the first OnEnterView, because the build reads
        /// UserDecorationList from it.
        /// </summary>
        private IDecorationController DecorationController { get; set; }

        /// <summary>
        /// Null until the first build. Its null state decides between building and refreshing.
        /// </summary>
        private Dictionary<string, CollectionGroup> _collectionDict;
        private List<CollectionCell> _cellList;


        public override void Init()
        {
            DecorationController = GameLogicController.Instance.DecorationController;
        }

        public override void OnEnterView(Dictionary<string, object> param = null)
        {
            base.OnEnterView(param);


            if (_collectionDict == null)
            {
                _collectionDict = new Dictionary<string, CollectionGroup>();
                _cellList = new List<CollectionCell>();
                // Keys are Type values, and each group keeps its decorations in list order, cast
                // to ICollectable for the cells.
                var unlockList = DecorationController.UserDecorationList.GroupBy(x => x.Type).ToDictionary(x => x.Key, x => x.Cast<ICollectable>().ToList());
                foreach (var type in unlockList.Keys)
                {
                    // Types that are not customizable get no bar and no cells.
                    if (!DecorationController.IsCustomizable(type))
                        continue;
                    
                    var bar = GameObject.Instantiate<CollectionBar>(CollectionBarPrefab, Content).GetComponent<CollectionBar>();
                    var content = GameObject.Instantiate<GameObject>(CollectionContentPrefab, Content);
                    bar.SetName(TranslationService.GetTranslatedText(string.Format("DecoType_{0}", type)));
                    // For example, 3 owned decorations out of 8 of a type shows "3/8".
                    bar.SetAmountText(string.Format("{0}/{1}", unlockList[type].Count(x => x.IsOwned), unlockList[type].Count));
                    foreach (var data in unlockList[type])
                    {
                        var cell = GameObject.Instantiate<CollectionCell>(PhotoFramePrefab, content.transform).GetComponent<CollectionCell>();
                        cell.Init(ViewManager.GetIconAtlas(), TranslationService, false);
                        cell.SetData(data);
                        cell.OnClickCB = OnElementClicked;
                        _cellList.Add(cell);
                    }

                    _collectionDict.Add(type, new CollectionGroup() { Bar = bar, Content = content });
                }
            }
            else
            {
                foreach (var cell in _cellList)
                {
                    cell.UpdateCell();
                }
            }

            UpdateTranslateText();

            // The show animation plays unless the param explicitly sets IsPlayShowAnimationKey to
            // false. The scroll resets only when IsResetScrollKey is explicitly true.
            if (param == null || !param.ContainsKey(IsPlayShowAnimationKey) || (bool)param[IsPlayShowAnimationKey])
            {
                UIAnimation.PlayShowAnimation();
            }

            if (param != null && param.ContainsKey(IsResetScrollKey) && (bool)param[IsResetScrollKey])
            {
                ScrollRect.SetScrollToTop();
            }
        }

        public void OnDisplayedButtonClick()
        {
            // Ignored while an animation plays, so navigation cannot cut it short.
            if (UIAnimation.IsPlaying)
                return;

            ViewManager.GoToDecorationView(false);
            this.SoundManager.Play("LORVAFEN_SFX_GENERAL_OpenPanel", delay: 0.0f);
        }

        private void OnElementClicked(CollectionCell obj)
        {
            if (UIAnimation.IsPlaying)
                return;

            ViewManager.GoToDecorationDetailView(obj.Data.Id);
        }

        public override void Back()
        {
            base.Back();
            OnClose();
        }

        public void OnClose()
        {
            if (UIAnimation.IsPlaying)
                return;

            // Moves to the game view only after the hide animation finishes. Back reaches here
            // too, after its base call.
            UIAnimation.PlayHideAnimation(() => ViewManager.GoToGameView());
        }

        public override void UpdateTranslateText()
        {
            base.UpdateTranslateText();
        }
    }
}
