#region

using System;
using DG.Tweening;
using Spine.Unity;
using LORVAFEN.Models;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace LORVAFEN.Views
{
    /// <summary>
    /// Visual representation of an auction pool item, with
    /// possibility to animate different states of the icon for
    /// satisfying game feel.
    /// </summary>
    public class AuctionResultElementView : DefaultElementView
    {
        public Image ImageFrameBgbase;
        public Image ImageFrameBg;
        public Image Icon;
        public Image ImageFakeBg;
        public Text TextCostLabel;
        public Text TextCost;
        public Sprite[] StateFrameBgArray;
        public GlowEffect GlowEffect;
        public SkeletonGraphic SpineShipmentAnimation;
        public CanvasGroup CoinCostContainer;
        public Button BtnInfo;
        public Color CostFakeColor;
        public Color CostRealColor;
        public UIAnimationClip UIAnimation;
        private RectTransform _iconRectTransform;
        private Sequence _seq;
        private Action<AuctionResultElementView> _infoClickCb;

        #region States declaration

        /// <summary>
        /// Values index StateFrameBgArray, so the array order must match and it needs at least
        /// three entries.
        /// </summary>
        private enum State
        {
            Normal,
            Fake,
            Real
        }

        #endregion

        /// <summary>
        /// Represents an auction item.
        /// </summary>
        public IUserAuctionItem UserAuctionItem { get; protected set; }

        #region Public

        /// <summary>
        /// Initializes auction result element.
        /// </summary>
        /// <param name="infoClickCb">Callback that will be triggered when user clicks info button.</param>
        public void Init(Action<AuctionResultElementView> infoClickCb)
        {
            // Init must run before SetData, which uses this cached transform.
            _iconRectTransform = Icon.GetComponent<RectTransform>();
            _infoClickCb = infoClickCb;
        }

        /// <summary>
        /// Sets element based on passed user auction item.
        /// </summary>
        /// <param name="auctionItem">Data of the item that will be set to the element.</param>
        public void SetData(IUserAuctionItem auctionItem)
        {
            UserAuctionItem = auctionItem;
            // A null item is stored, but the previous visuals are left as they were.
            if (UserAuctionItem != null)
            {
                TextCost.text = Converters.ShortenNumberText(UserAuctionItem.PurchasePrice);
                Icon.sprite = IconAtlas.GetSprite(UserAuctionItem.Icon);
                // Must run before sizeDelta is read below, because the pivot math relies on the
                // native size.
                Icon.SetNativeSize();
                // IconAtlas may return no sprite, and reading its pivot would then throw.
                if (Icon.sprite != null)
                {
                    var size = _iconRectTransform.sizeDelta;
                    size *= Icon.pixelsPerUnit;
                    var pivot = Icon.sprite.pivot;
                    // Sprite pivot is in pixels, while sizeDelta after SetNativeSize is in units.
                    // Multiplying by pixelsPerUnit gives pixels, so the division yields a
                    // normalized pivot. For example, a 200x100 px sprite with pivot (100, 25)
                    // gives (0.5, 0.25).
                    var newPivot = new Vector2(pivot.x / size.x, pivot.y / size.y);
                    _iconRectTransform.pivot = newPivot;
                }

                ImageFrameBgbase.sprite = StateFrameBgArray[(int) State.Normal];
                ImageFrameBgbase.color = Color.white;
                ImageFrameBg.sprite = StateFrameBgArray[(int) State.Normal];
                GlowEffect.Hide();
                ImageFakeBg.gameObject.SetActive(false);
                // Clears track 0 with no mix time, so a previous shipment animation does not
                // linger.
                SpineShipmentAnimation.AnimationState.SetEmptyAnimation(0, 0f);
                CoinCostContainer.alpha = 1;
            }
        }

        /// <summary>
        /// Plays fake state animation.
        /// </summary>
        public void PlayFakeAnimation()
        {
            // Rewind restores the tweened colors and scale to their start before the new sequence
            // sets its own. A finished sequence is not rewound.
            if (_seq != null && _seq.IsPlaying())
            {
                _seq.Rewind();
                _seq.Kill();
            }

            ImageFrameBg.sprite = StateFrameBgArray[(int) State.Fake];
            ImageFrameBg.color = new Color(1f, 1f, 1f, 0f);
            ImageFakeBg.gameObject.SetActive(true);
            // Starts enlarged and shrinks to normal size while the frame fades in.
            ImageFakeBg.transform.localScale = new Vector3(1.6f, 1.6f, 1.0f);
            _seq = DOTween.Sequence();
            _seq.Insert(0f, ImageFakeBg.transform.DOScale(Vector3.one, 0.5f));
            _seq.Insert(0f, ImageFrameBg.DOColor(new Color(1f, 1f, 1f, 1f), 0.5f));
            _seq.Insert(0f, ImageFrameBgbase.DOColor(LORVAFENEffect.ZeroAlpha, 0.5f));
            _seq.Play();
        }

        /// <summary>
        /// Plays real state animation.
        /// </summary>
        public void PlayRealAnimation()
        {
            if (_seq != null && _seq.IsPlaying())
            {
                _seq.Rewind();
                _seq.Kill();
            }

            ImageFrameBg.sprite = StateFrameBgArray[(int) State.Real];
            ImageFrameBg.color = new Color(1f, 1f, 1f, 0f);
            _seq = DOTween.Sequence();
            _seq.Append(ImageFrameBg.DOColor(new Color(1f, 1f, 1f, 1f), 0.5f));
            _seq.Play();
            GlowEffect.PlayAnimation();
        }

        /// <summary>
        /// Plays shipment animation.
        /// </summary>
        public void PlayShipmentAnimation()
        {
            // The name must match an animation in the Spine skeleton. It plays once on track 0.
            SpineShipmentAnimation.AnimationState.SetAnimation(0, "animation", false);
        }

        /// <summary>
        /// Stops all currently playing animations.
        /// </summary>
        public void StopAnimations()
        {
            if (_seq != null && _seq.IsPlaying())
            {
                _seq.Rewind();
                _seq.Kill();
            }

            GlowEffect.StopAnimation();
        }

        /// <summary>
        /// Handles the click on the info button.
        /// </summary>
        public void OnInfoClicked()
        {
            _infoClickCb?.Invoke(this);
        }

        #endregion
    }
}
