/*
 * Lists the user's artifacts grouped by collection. Init caches the controllers and registers the
 * notify icon under "Artifact", so it must run before OnEnterView. OnEnterView builds, for each
 * collection, a bar with an owned/total count and a content holder with one cell per top-level
 * artifact, and records them in CollectionDict. Clicks and closing are ignored while the show or
 * hide animation plays. Closing waits for the hide animation and then goes to the game view.
 */
using System.Collections.Generic;
using System.Linq;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using UnityEngine;

namespace LORVAFEN.Views
{
    public class ArtifactCollectionView : DefaultCollectionView
    {
        public Transform Content;
        public NotifyIcon NotifyIcon;
        public UIAnimationClip UIAnimation;
        public LORVAFENScrollRect ScrollRect;

        private IArtifactController ArtifactController { get; set; }
        private INotificationController NotificationController { get; set; }

        public override void Init()
        {
            ArtifactController = GameLogicController.Instance.ArtifactController;
            NotificationController = GameLogicController.Instance.NotificationController;
            NotificationController.RegisterNotificationImage("Artifact", NotifyIcon);
        }

        public override void OnEnterView(Dictionary<string, object> param = null)
        {
            base.OnEnterView(param);
            // Only top-level artifacts, those with ParentArtifactId 0, get cells. Pieces are
            // counted only through the progress of their parent cell.
            var artifactDict = ArtifactController.GetUserArtifactList().Where(x => x.ParentArtifactId == 0)
                .GroupBy(x => x.CollectionId)
                .ToDictionary(x => x.Key, y => y.Cast<ICollectable>().ToList());

            foreach (var collectionId in artifactDict.Keys)
            {
                var group = new CollectionGroup();
                var bar = GetCollectionBar();
                bar.transform.SetParent(Content);
                bar.transform.localScale = Vector3.one;
                // The bar title comes from a key built from the collection id, such as
                // ArtifactCollection_3.
                bar.SetName(TranslationService.GetTranslatedText($"ArtifactCollection_{collectionId}"));
                bar.SetStyle("Normal");
                var ownCount = artifactDict[collectionId].Count(x => x.IsOwned);
                var totalCount = artifactDict[collectionId].Count;
                bar.SetAmountText($"{ownCount}/{totalCount}");
                // With 3 of 5 owned the text reads "3/5" and the second argument is false. It
                // becomes true only when every artifact in the collection is owned.
                bar.SetStarShow(true, ownCount == totalCount);
                group.Bar = bar;

                var content = GetCollectionContent();
                content.transform.SetParent(Content);
                content.transform.localScale = Vector3.one;
                group.Content = content;
                group.CellList = new List<CollectionCell>();

                foreach (var collectable in artifactDict[collectionId])
                {
                    var cell = GetCollectionCell();
                    cell.HasHiddenState = true;
                    cell.transform.SetParent(content.transform);
                    cell.transform.localScale = Vector3.one;
                    cell.SetData(collectable);
                    if (collectable.IsMultiplePiece)
                    {
                        // Pieces are the artifacts whose parent is this one, and the progress
                        // shows owned pieces out of all pieces. The full list is queried again for
                        // each multi-piece cell.
                        var pieceList = ArtifactController.GetUserArtifactList()
                            .Where(x => x.ParentArtifactId == collectable.Id).ToList();
                        cell.SetProgress(pieceList.Count(x => x.IsOwned), pieceList.Count);
                    }

                    cell.OnClickCB = OnElementClicked;
                    group.CellList.Add(cell);
                }

                // Keys are distinct within one call because they come from GroupBy.
                CollectionDict.Add(collectionId, group);
            }

            UpdateTranslateText();
            // The show animation plays by default and is skipped only when the key is present and
            // set to false.
            if (param == null || !param.ContainsKey(IsPlayShowAnimationKey) || (bool) param[IsPlayShowAnimationKey])
            {
                UIAnimation.PlayShowAnimation();
            }

            // The scroll reset works the other way round from the show animation: it happens only
            // when the key is present and set to true.
            if (param != null && param.ContainsKey(IsResetScrollKey) && (bool)param[IsResetScrollKey])
            {
                ScrollRect.SetScrollToTop();
            }
        }

        public void OnDisplayedButtonClick()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }
            ViewManager.GoToMuseumManageView(0, false);
            SoundManager.Play("LORVAFEN_SFX_GENERAL_OpenPanel");
        }

        public override void OnElementClicked(CollectionCell obj)
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }
            // Clicks on undiscovered cells do nothing. Discovered ones open the detail view and
            // clear the cell's new flag.
            if (obj.Data.IsDiscovered)
            {
                ViewManager.GoToArtifactDetailView(obj.Data.Id);
                obj.HideNewFlag();
            }
        }

        /// <summary>
        /// OnClose returns early while an animation is playing, so in that case Back does only what
        /// the base does.
        /// </summary>
        public override void Back()
        {
            base.Back();
            OnClose();
        }

        public void OnClose()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }
            // Navigation waits for the hide animation's completion callback, so the view stays
            // visible until the animation ends.
            UIAnimation.PlayHideAnimation(() =>
            {
                ViewManager.GoToGameView();
            });
        }

        public override void UpdateTranslateText()
        {
            base.UpdateTranslateText();
        }

        /// <summary>
        /// Reports busy for exactly as long as the show or hide animation plays.
        /// </summary>
        public override bool IsBusy()
        {
            return UIAnimation.IsPlaying;
        }
    }
}
