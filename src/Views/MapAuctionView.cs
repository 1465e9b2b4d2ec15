/*
 * Drives the auction stage visuals from controller state. Init subscribes each handler to a
 * property of the auction or preview controller, so later changes to participants, the displayed
 * item, bids, bid results, the auctioneer and the auction state redraw the matching part of the
 * scene. Subscriptions are registered with AddDisposable, so they are released together with this
 * object. Participant objects and bid bubbles are created on demand and then reused, by hiding
 * them or returning them to a pool. Init must run before any handler can fire, since handlers read
 * the controllers it stores.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Melsatra;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using LORVAFEN.Service;
using UnityEngine;

namespace LORVAFEN.Views
{
    public class MapAuctionView : DisposableMono
    {

        [Serializable]
        public class BidResultContainer
        {
            public SpriteRenderer ImageBg;
            public SpriteRenderer ImageTick;
            public SpriteRenderer ImageCross;

            public enum State
            {
                Waiting,
                Tick,
                Cross,
                Hidden
            }
        }
        private enum AuctioneerDialogState
        {
            None,
            Enter,
            Intro,
            Bid,
            GoOnce,
            GoTwice,
            GoThreeTimes,
            Sold
        }

        private const float ParticipantOffset = 130f;

        private const float FrontRowYValue = -380f;

        private const float BackRowYValue = -540f;

        private const float FrontRowZValue = -0.5f;

        private const float BackRowZValue = -1.5f;

        private const int MaxParticipantCount = 10;

        private const float AuctionBidTime = 10f;

        /// <summary>
        /// Indexed by participant slot; SetParticipantPosition reads x and y from it, so it needs
        /// an entry for every slot that will be created.
        /// </summary>
        public Vector3[] AuctionNpcPositionArray;

        public AuctionBidBubble BidBubblePrefab;

        public AuctionParticipant AuctionParticipantPrefab;

        public Camera Camera;

        public Transform CacheArea;

        public Transform BubbleArea;

        public Transform AuctionItemArea;

        public TextBubble AuctioneerBubble;
        public TextBubble AuctioneerCountdownBubble;

        public SpriteRenderer ImageHighestIcon;

        public AuctionParticipant PlayerParticipant;

        /// <summary>
        /// Indexed like the participant list; SetHighestBidder shows at most one of these.
        /// </summary>
        public SpriteRenderer[] ImageHighestBidderArray;

        /// <summary>
        /// Indexed by a bid result's ItemIndex. SetBidResult ignores indexes outside the array when
        /// toggling images.
        /// </summary>
        public BidResultContainer[] BidResultContainerArray;

        public Transform ImageCurtainLeft;

        public Transform ImageCurtainRight;

        public SpriteRenderer ImageChair;

        public Transform ParticipantArea;

        public Transform BtnPauseAreaUIPosition;

        public Transform BidDisplayUIPosition;

        public Transform AuctioneerBubbleUIPosition;

        public Transform AuctioneerPosition;

        public UIAnimationClip UIAnimation;

        public ITranslationService TranslationService { get; set; }

        public IAuctionController AuctionController { get; set; }

        public IAuctionPreviewController AuctionPreviewController { get; set; }

        /// <summary>
        /// This list only grows. It keeps as many participant objects as the largest participant
        /// list seen, and unused ones are hidden rather than destroyed.
        /// </summary>
        public List<AuctionParticipant> AuctionParticiantList
        {
            get
            {
                if (_auctionParticipantList == null)
                {
                    _auctionParticipantList = new List<AuctionParticipant>();
                }

                return _auctionParticipantList;
            }
        }



        /// <summary>
        /// Holds inactive bubbles parked under CacheArea. PlayBidBubbleAnimation takes from here
        /// before instantiating a new one.
        /// </summary>
        public List<AuctionBidBubble> BidBubblePool
        {
            get
            {
                if (_bidBubblePool == null)
                {
                    _bidBubblePool = new List<AuctionBidBubble>();
                }

                return _bidBubblePool;
            }
        }



        public void Init(IAuctionController auctionController, IAuctionPreviewController auctionPreviewController)
        {
            AuctionController = auctionController;
            AuctionPreviewController = auctionPreviewController;
            // Each subscription calls its handler when the watched controller property changes.
            AddDisposable(PropertyWeakSubscription.Subscribe(AuctionController, () => AuctionController.IsShowAuctionMap, OnShowAuctionMapChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe(AuctionController, () => AuctionController.DisplayedAuctionItem, SetArtifact));
            AddDisposable(PropertyWeakSubscription.Subscribe(AuctionController, () => AuctionController.ParticipantList, SetParticipants));
            AddDisposable(PropertyWeakSubscription.Subscribe(AuctionController, () => AuctionController.LastBidder, PlayPlaceBidAnimation));
            AddDisposable(PropertyWeakSubscription.Subscribe(AuctionController, () => AuctionController.TriggerUpdateBidResult, SetBidResult));
            AddDisposable(PropertyWeakSubscription.Subscribe(AuctionController, () => AuctionController.TriggerLoadAuctioneer, SetAuctioneer));
            AddDisposable(PropertyWeakSubscription.Subscribe(AuctionController, () => AuctionController.TriggerAuctioneerAnimation, PlayAuctioneerAnimation));
            AddDisposable(PropertyWeakSubscription.Subscribe(AuctionController, () => AuctionController.TriggerAuctionStateChanged, OnAuctionStateChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe(AuctionController, () => AuctionController.TriggerRaiseHammer, OnTriggerRaiseHammer));
            AddDisposable(PropertyWeakSubscription.Subscribe(AuctionController, () => AuctionController.TriggerLoadPlayer, SetPlayer));

            AddDisposable(PropertyWeakSubscription.Subscribe(AuctionPreviewController, () => AuctionPreviewController.TriggerUpdatePreview, UpdatePreviewArtifact));
        }

        public void Hide()
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The bubble and curtain reset only runs on the inactive-to-active transition, so repeated
        /// Show calls do not close an open curtain.
        /// </summary>
        public void Show()
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);

                AuctioneerBubble.gameObject.SetActive(false);

                ResetCurtainToClosed();
            }
        }

        /// <summary>
        /// Reuses existing participant objects by slot and instantiates only missing ones.
        /// Positions are set once, at creation, because a slot's position never changes. Example:
        /// with 6 objects and 4 participants, slots 0 to 3 are activated and reskinned, and slots 4
        /// and 5 are hidden.
        /// </summary>
        public void SetParticipants()
        {
            List<UserAuctionNpc> participantList = AuctionController.ParticipantList;
            int participantListCount = 0;

            if (participantList != null)
            {
                participantListCount = participantList.Count;
            }
            int index = 0;
            for (; index < participantListCount; index++)
            {
                if (AuctionParticiantList.Count < index + 1)
                {
                    var obj = UnityEngine.Object.Instantiate(AuctionParticipantPrefab, ParticipantArea).GetComponent<AuctionParticipant>();
                    SetParticipantPosition(index, obj.gameObject);
                    AuctionParticiantList.Add(obj);
                }
                else
                {
                    AuctionParticiantList[index].gameObject.SetActive(true);
                }

                if (participantList != null)
                {
                    AuctionParticiantList[index].SetNpcAppearance(participantList[index].AppearanceId);
                }
                else
                {
                    AuctionParticiantList[index].SetNpcAppearance(participantListCount + 1);
                }
            }
            // The index continues from where the first loop stopped, so only surplus objects are
            // hidden.
            for (; index < AuctionParticiantList.Count; ++index)
            {
                AuctionParticiantList[index].gameObject.SetActive(false);
            }
        }

        public void SetPlayer()
        {
            PlayerParticipant.SetPlayerAppearance(AuctionController.TriggerLoadPlayer);
        }

        /// <summary>
        /// Replaces the current auctioneer. The old object is destroyed first, then the prefab
        /// named by the controller is loaded from Resources under Prefabs/Characters.
        /// </summary>
        public void SetAuctioneer()
        {
            string auctioneerPath = AuctionController.TriggerLoadAuctioneer;

            if (_currentMapAuctioneer != null)
            {
                Destroy(_currentMapAuctioneer.gameObject);
            }

            var auctioneerPrefab = Resources.Load<GameObject>(string.Format("Prefabs/Characters/{0}", auctioneerPath));

            if (auctioneerPrefab != null)
            {
                _currentMapAuctioneer = GameObject.Instantiate(auctioneerPrefab, AuctioneerPosition).GetComponent<MapAuctioneer>();

                _currentMapAuctioneer.PlayIdleAnimation();
            }
            else
            {
                Debug.LogError(string.Format("load auctioneer failed: {0}", auctioneerPath));
            }
        }

        /// <summary>
        /// Destroys the previously shown item, then instantiates the new item's prefab in display
        /// mode. Fake items hide "Real" and show "Fake_N" when FakePattern N is above 0, or plain
        /// "Fake" otherwise; real items show only "Real". The current preview is then applied on
        /// top.
        /// </summary>
        public void SetArtifact()
        {
            var auctionItem = AuctionController.DisplayedAuctionItem;

            if (_currentAuctionItem != null)
            {
                Destroy(_currentAuctionItem.gameObject);
            }

            var artifactGo = Resources.Load<GameObject>(string.Format("Prefabs/Artifacts/{0}", auctionItem.Prefab));

            if (artifactGo != null)
            {
                MapDecoration decoration = artifactGo.GetComponent<MapDecoration>();

                _currentAuctionItem = GameObject.Instantiate(decoration.gameObject, AuctionItemArea).GetComponent<MapDecoration>();
                _currentAuctionItem.SetDisplayInAuction();
                // The chair is shown only for wall artifacts.
                ImageChair.gameObject.SetActive(_currentAuctionItem.IsWallArtifact);

                _currentAuctionItem.HideFakePatternParts();
                if (auctionItem.IsFake)
                {
                    if (auctionItem.FakePattern > 0)
                    {
                        _currentAuctionItem.SetPart("Real", false);
                        _currentAuctionItem.SetPart(string.Format("{0}_{1}", "Fake", auctionItem.FakePattern), auctionItem.IsFake);
                    }
                    else
                    {
                        _currentAuctionItem.SetPart("Real", false);
                        _currentAuctionItem.SetPart("Fake", auctionItem.IsFake);
                    }
                    
                }
                else
                {
                    _currentAuctionItem.HideFakePatternParts();
                    _currentAuctionItem.SetPart("Real", true);
                }

                UpdatePreviewArtifact();
            }
            else
            {
                Debug.LogError(string.Format("load artifact failed: {0}", auctionItem.Prefab));
            }
        }

        /// <summary>
        /// Applies the preview controller's real or fake state over the displayed item, using the
        /// same part names as SetArtifact. It does nothing until an item has been loaded.
        /// </summary>
        public void UpdatePreviewArtifact()
        {
            if (_currentAuctionItem != null)
            {
                var preview = AuctionPreviewController.TriggerUpdatePreview;

                if (preview.IsFake)
                {
                    _currentAuctionItem.SetPart("Real", false);

                    _currentAuctionItem.HideFakePatternParts();

                    string name = null;

                    if (preview.FakePattern > 0)
                    {
                        name = string.Format("{0}_{1}", "Fake", preview.FakePattern);

                    }
                    else
                    {
                        name = "Fake";
                    }

                    _currentAuctionItem.SetPart(name, true);
                }
                else
                {
                    _currentAuctionItem.HideFakePatternParts();
                    _currentAuctionItem.SetPart("Real", true);
                }
            }
        }

        /// <summary>
        /// The first five slots form the front row at z -0.5 and the rest the back row at z -1.5.
        /// Each slot is then pushed slightly further by index, so no two share a depth; for
        /// example, slot 7 gets z = -1.5 - 0.0007 = -1.5007.
        /// </summary>
        public void SetParticipantPosition(int index, GameObject obj)
        {
            Vector3 pos = Vector3.zero;

            pos.x = AuctionNpcPositionArray[index].x;
            pos.y = AuctionNpcPositionArray[index].y;
            pos.z = index < 5 ? FrontRowZValue : BackRowZValue;
            pos.z -= index * 0.0001f;

            obj.transform.localPosition = pos;
        }

        public void PlayPlaceBidAnimation()
        {
            // A last bidder not found among the NPC participants gives -1 and is treated as the
            // player.
            int index = AuctionController.ParticipantList.IndexOf(AuctionController.LastBidder);

            if (index == -1)
            {
                PlayerParticipant.PlayBidAnimation();
                GameLogicController.Instance.ViewManager.SoundManager.Play("LORVAFEN_SFX_AUCTION_BidPlayer");
            }
            else
            {
                AuctionParticiantList[index].PlayBidAnimation();
                GameLogicController.Instance.ViewManager.SoundManager.Play("LORVAFEN_SFX_AUCTION_BidCom");
            }

        }

        /// <summary>
        /// Shows a bid bubble above the bidder, taken from the pool when one is available. Index -1
        /// places it at the fixed player spot. After a 0.3 s punch and a 2 s hold, the bubble is
        /// deactivated and returned to the pool.
        /// </summary>
        public void PlayBidBubbleAnimation(int index, BidType bidType, long amount)
        {
            AuctionBidBubble bubble = null;

            if (BidBubblePool.Count > 0)
            {
                bubble = BidBubblePool[0];
                BidBubblePool.RemoveAt(0);

                bubble.gameObject.SetActive(true);
                bubble.transform.parent = BubbleArea;
            }
            else
            {
                bubble = Instantiate(BidBubblePrefab, BubbleArea);    
            }

            Vector3 pos = Vector3.zero;

            if (index == -1)
            {
                pos.x = 165f;
                pos.y = -655f;
                // Each bid lowers z by 0.00001 (the 1st bid gives -0.00001, the 2nd -0.00002), so
                // newer bubbles get a smaller z than older ones.
                pos.z = -0.00001f * (_totalBidsPlaced += 1);
            }
            else
            {
                pos = AuctionParticiantList[index].transform.localPosition;
                pos.y += 50f;
                pos.z = -0.00001f * (_totalBidsPlaced += 1);
            }

            bubble.transform.localPosition = pos;

            bubble.Set(bidType, amount.ShortenNumberText());

            var seq = DOTween.Sequence();

            seq.Append(bubble.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1f), 0.3f, 1, 0.1f));
            seq.AppendInterval(2f);
            seq.OnComplete(() =>
            {
                bubble.gameObject.SetActive(false);
                bubble.transform.parent = CacheArea.transform;
                BidBubblePool.Add(bubble);
            });

            seq.Play();
        }

        /// <summary>
        /// Index -1 marks the player. With hasBidder false, the player marker and every NPC marker
        /// are turned off.
        /// </summary>
        public void SetHighestBidder(bool hasBidder, int index = -1)
        {
            PlayerParticipant.SetHighestBidder(hasBidder && index == -1);

            for (int i = 0; i < ImageHighestBidderArray.Length; ++i)
            {
                ImageHighestBidderArray[i].gameObject.SetActive(hasBidder && i == index);
            }
        }

        public void PlayAuctioneerAnimation()
        {
            if (AuctionController.TriggerAuctioneerAnimation != null)
            {
                // resumeIdle is true, so the auctioneer returns to its idle loop afterwards.
                _currentMapAuctioneer.PlayAnimation(AuctionController.TriggerAuctioneerAnimation, false, true);
            }
        }

        private void ResetCurtainToClosed()
        {
            // Both curtains are moved to x ±422.5, keeping their other coordinates.
            ImageCurtainLeft.transform.localPosition = new Vector3(-422.5f, ImageCurtainLeft.transform.localPosition.y, ImageCurtainLeft.transform.localPosition.z);
            ImageCurtainRight.transform.localPosition = new Vector3(422.5f, ImageCurtainLeft.transform.localPosition.y, ImageCurtainLeft.transform.localPosition.z);
        }

        private void PlayCurtainCloseAnimation()
        {
            if (_seq != null && _seq.IsPlaying())
            {
                _seq.Kill();
            }

            UIAnimation.PlayHideAnimation();

            GameLogicController.Instance.ViewManager.SoundManager.Play("LORVAFEN_SFX_AUCTION_CurtainClose");
        }

        private void PlayCurtainOpenAnimation()
        {
            if (_seq != null && _seq.IsPlaying())
            {
                _seq.Kill();
            }

            UIAnimation.PlayShowAnimation();

            GameLogicController.Instance.ViewManager.SoundManager.Play("LORVAFEN_SFX_AUCTION_CurtainOpen");
        }

        /// <summary>
        /// The background shows for every state except Hidden, while the tick and cross each show
        /// only for their own state, so Waiting shows the background alone. When IsAnimate is set,
        /// the tick or cross snaps to scale 0, grows to 1.1 over 0.3 s, then settles to 1 over 0.1
        /// s.
        /// </summary>
        public void SetBidResult()
        {
            var bidResult = AuctionController.TriggerUpdateBidResult;

            if (bidResult != null)
            {
                int itemIndex = bidResult.ItemIndex;
                BidResult.StateEnum state = bidResult.State;
                bool isAnimate = bidResult.IsAnimate;

                if (itemIndex >= 0 && itemIndex < BidResultContainerArray.Length)
                {
                    BidResultContainerArray[itemIndex].ImageBg.gameObject.SetActive(state != BidResult.StateEnum.Hidden);
                    BidResultContainerArray[itemIndex].ImageTick.gameObject.SetActive(state == BidResult.StateEnum.Tick);
                    BidResultContainerArray[itemIndex].ImageCross.gameObject.SetActive(state == BidResult.StateEnum.Cross);
                }

                if (isAnimate)
                {
                    var target = state == BidResult.StateEnum.Tick ? BidResultContainerArray[itemIndex].ImageTick.transform : (state == BidResult.StateEnum.Cross ? BidResultContainerArray[itemIndex].ImageCross.transform : null);

                    if (target != null)
                    {
                        var seq = DOTween.Sequence();
                        seq.Insert(0f, target.DOScaleX(0, 0));
                        seq.Insert(0f, target.DOScaleY(0, 0));

                        seq.Insert(0.01f, target.DOScaleX(1.1f, 0.3f));
                        seq.Insert(0.01f, target.DOScaleY(1.1f, 0.3f));

                        seq.Insert(0.31f, target.DOScaleX(1, 0.1f));
                        seq.Insert(0.31f, target.DOScaleY(1, 0.1f));

                        seq.Play();
                    }
                }
            }
        }

        public void OnShowAuctionMapChanged()
        {
            if (AuctionController.IsShowAuctionMap)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }

        public void OnAuctionStateChanged()
        {
            // States other than the ones listed here are ignored.
            switch (AuctionController.TriggerAuctionStateChanged)
            {
                case AuctionState.CurtainOpen:
                    PlayCurtainOpenAnimation();
                    break;
                case AuctionState.CurtainClose:
                    PlayCurtainCloseAnimation();
                    break;
                case AuctionState.Sold:
                case AuctionState.NotSold:
                    GameLogicController.Instance.ViewManager.SoundManager.Play("LORVAFEN_SFX_AUCTION_Sold");
                    break;
            }
        }

        public void OnTriggerRaiseHammer()
        {
            if (_currentMapAuctioneer != null)
            {
                // The hammer raise plays without looping and without queuing idle, so the raised
                // pose holds until it is cleared.
                if (AuctionController.TriggerRaiseHammer)
                {
                    _currentMapAuctioneer.PlayAnimation("AuctioneerRaiseHammer", false, false);
                }
                else
                {
                    // Returns to idle only when the hammer animation is the current one.
                    _currentMapAuctioneer.RemoveRaiseHammerAnimation();
                }
            }
        }

        /// <summary>
        /// A running bid count used only to order bubble depths.
        /// </summary>
        private float _totalBidsPlaced;

        private List<AuctionParticipant> _auctionParticipantList;

        private List<AuctionBidBubble> _bidBubblePool;

        private DG.Tweening.Sequence _seq;

        private MapAuctioneer _currentMapAuctioneer;

        private MapDecoration _currentAuctionItem;
    }
}
