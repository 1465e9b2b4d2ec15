/*
 * Shows one reward slot as a currency, present, artifact, decoration, upgrade, auction, tap or
 * total-artifact reward. Each Set method first calls HideAll, which turns off every variant, stops
 * the star loop and clears star alpha. It then enables only its own parts, so calls can switch
 * variants in any order. Init must run first because it supplies the sprite atlas and translation
 * service used by icon lookups, tag texts and both child cells. The glow spin and the star twinkle
 * loop run as separate sequences.
 */
using System.Linq;
using DG.Tweening;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class RequestRewardContainer : MonoBehaviour
    {
        public CollectionCell CollectionCell;
        public PresentCell PresentCell;
        public Image ImageGlow;
        public Image ImageSpotlight;
        public Image ImageTick;
        public Image ImageTap;
        public Image ImageTotalArtifact;
        public Image ImageTagNew;
        public Image ImageTagFail;
        public Image ImageTagStolen;
        private ITranslationService TranslationService { get; set; }
        public Text TextNew;
        public Text TextFail;
        public Text TextStolen;
        public Image ImageCoin;
        public Image ImageGem;
        public Image ImageIcon;
        public Button BtnInfo;
        public UIAnimationClip UIAnimation;
        public Image[] ImageGlowStarArray;
        Sequence _seq;
        Sequence _glowStarLoopSeq;
        /// <summary>
        /// Start frames for the glow stars, reused in order when there are more stars than entries.
        /// </summary>
        readonly int[] StarStartTimeArray = new int[]{ 8, 16, 24, 32, 40 };
        SpriteAtlas _spriteAtlas;

        public void Init(SpriteAtlas spriteAtlas, ITranslationService translationService)
        {
            this._spriteAtlas = spriteAtlas;
            TranslationService = translationService;
            CollectionCell.Init(_spriteAtlas, translationService);
            PresentCell.Init(_spriteAtlas);
        }

        /// <summary>
        /// The amount is not displayed. Only the exact strings Coin or Gem show an icon, and any
        /// other type shows just the spotlight.
        /// </summary>
        public void SetCurrency(string type, long amt)
        {
            HideAll();
            ImageSpotlight.gameObject.SetActive(true);
            ImageCoin.gameObject.SetActive(type == "Coin");
            ImageGem.gameObject.SetActive(type == "Gem");
        }

        public void SetPresent(IUserPresent userPresent, bool playGlowAnimation = false)
        {
            HideAll();
            PresentCell.gameObject.SetActive(true);
            // Presents here are display-only, so canSelect is false and clicks never toggle their
            // tick.
            PresentCell.SetData(userPresent, canSelect: false);
            if (playGlowAnimation)
            {
                PlayGlowAnimation();
            }
        }

        /// <summary>
        /// The tick and the three tags are independent, so several can be visible at once. Each tag
        /// text is translated only when its tag is shown.
        /// </summary>
        public void SetArtifact(IUserArtifact userArtifact, bool showTick = false, bool playGlowAnimation = false, bool showFail = false, bool showNew = false, bool showStolen = false)
        {
            HideAll();
            CollectionCell.gameObject.SetActive(true);
            CollectionCell.SetData(userArtifact);
            ImageTick.gameObject.SetActive(showTick);
            
            ImageTagFail.gameObject.SetActive(showFail);
            if (showFail)
            {
                TextFail.text = TranslationService.GetTranslatedText("UI_Tag_Fail");
            }
            ImageTagNew.gameObject.SetActive(showNew);
            if (showNew)
            {
                TextNew.text = TranslationService.GetTranslatedText("UI_Tag_New");
            }
            ImageTagStolen.gameObject.SetActive(showStolen);
            if (showStolen)
            {
                TextStolen.text = TranslationService.GetTranslatedText("UI_Tag_Stolen");
            }
            if (playGlowAnimation)
            {
                PlayGlowAnimation();
            }
        }

        public void SetUpgrade(int upgradeId)
        {
            HideAll();
            ImageIcon.gameObject.SetActive(true);
            // The sprite name is built from the id; for example, upgrade 5 looks for
            // icon_upgrade_5. SetNativeSize then resizes the image to that sprite.
            ImageIcon.sprite = this._spriteAtlas.GetSprite(string.Format("icon_upgrade_{0}", upgradeId));
            ImageIcon.SetNativeSize();
        }

        public void SetAuction(int auctionId)
        {
            HideAll();
            ImageIcon.gameObject.SetActive(true);
            ImageIcon.sprite = this._spriteAtlas.GetSprite(string.Format("icon_auction_{0}", auctionId));
            ImageIcon.SetNativeSize();
        }

        public void SetTap()
        {
            HideAll();
            ImageTap.gameObject.SetActive(true);
        }

        public void SetDecoration(IUserDecoration userDecoration)
        {
            HideAll();
            CollectionCell.gameObject.SetActive(true);
            CollectionCell.SetData(userDecoration);
        }

        public void SetTotalArtifact()
        {
            HideAll();
            ImageTotalArtifact.gameObject.SetActive(true);
        }

        /// <summary>
        /// Spins the glow -360 degrees about local Z every 3 seconds at linear speed, restarting
        /// forever because loops is -1. The sequence is replaced only when this method runs again.
        /// </summary>
        void PlayGlowAnimation()
        {
            this.ImageGlow.gameObject.SetActive(true);

            if (this._seq != null && this._seq.IsPlaying())
            {
                this._seq.Kill(true);
            }
            this._seq = DOTween.Sequence();
            this._seq.Append(ImageGlow.transform.DOLocalRotate(new Vector3(0, 0, -360), 3f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear));
            this._seq.SetLoops(-1, LoopType.Restart);
            this._seq.Play();
        }

        /// <summary>
        /// Unlike SetArtifact, this variant offers no tick, tags or glow, and the cell receives
        /// null data.
        /// </summary>
        public void SetHiddenArtifact()
        {
            HideAll();
            CollectionCell.gameObject.SetActive(true);
            CollectionCell.SetData(null);
        }

        /// <summary>
        /// Resets every variant element. The final StopGlowStarAnimation also zeroes star alpha, so
        /// no star stays visible after a switch.
        /// </summary>
        void HideAll()
        {
            CollectionCell.gameObject.SetActive(false);
            ImageCoin.gameObject.SetActive(false);
            ImageGem.gameObject.SetActive(false);
            ImageSpotlight.gameObject.SetActive(false);
            ImageTick.gameObject.SetActive(false);
            ImageTagNew.gameObject.SetActive(false);
            ImageTagFail.gameObject.SetActive(false);
            ImageTagStolen.gameObject.SetActive(false);
            ImageGlow.gameObject.SetActive(false);
            PresentCell.gameObject.SetActive(false);
            ImageTap.gameObject.SetActive(false);
            ImageIcon.gameObject.SetActive(false);
            ImageTotalArtifact.gameObject.SetActive(false);

            StopGlowStarAnimation();
        }

        public void PlayGlowStarAnimation()
        {
            this.StopGlowStarAnimation();
            // isActiveAndEnabled needs the image active in the hierarchy. Call this after a Set
            // method has shown the spotlight (currency) or the glow (present or artifact with
            // glow); otherwise nothing plays.
            if (this.ImageSpotlight.isActiveAndEnabled || this.ImageGlow.isActiveAndEnabled)
            {
                this._glowStarLoopSeq = DOTween.Sequence();
                this._glowStarLoopSeq.SetLoops(-1, LoopType.Restart);

                for (int i = 0; i < this.ImageGlowStarArray.Length; i++)
                {
                    // The modulo wraps the start list. For example, with 7 stars, star 5 starts at
                    // frame 8 and star 6 at frame 16.
                    int startTime = this.StarStartTimeArray[i % this.StarStartTimeArray.Length];
                    this.InsertStarAnimationYellow(this._glowStarLoopSeq, this.ImageGlowStarArray[i], LORVAFENEffect.FrameToSec(startTime));
                }

                this._glowStarLoopSeq.Play();
            }
        }

        /// <summary>
        /// Each star begins transparent at 0.6 scale, then gets five identical twinkles back to
        /// back. The value each InsertStarTwinkle call returns advances startTime for the next
        /// twinkle.
        /// </summary>
        void InsertStarAnimationYellow(Sequence seq, Image imageStar, float startTime)
        {
            seq.Insert(startTime, imageStar.DOFade(0, 0).SetEase(Ease.Linear));
            seq.Insert(startTime, imageStar.rectTransform.DOScale(0.6f, 0).SetEase(Ease.Linear));

            // The tiny offset places the first twinkle just after the instant reset tweens rather
            // than at the same moment.
            startTime += 0.0001f;
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, duration: 9, frameBetween: 4, frameTwinkle: 11);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, duration: 9, frameBetween: 4, frameTwinkle: 11);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, duration: 9, frameBetween: 4, frameTwinkle: 11);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, duration: 9, frameBetween: 4, frameTwinkle: 11);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, duration: 9, frameBetween: 4, frameTwinkle: 11);
            seq.Play();
        }

        void StopGlowStarAnimation()
        {
            // Only a playing loop is killed, but star alpha is cleared regardless, so stars vanish
            // even when no loop ran.
            if (this._glowStarLoopSeq != null && this._glowStarLoopSeq.IsPlaying())
            {
                this._glowStarLoopSeq.Kill();
            }
            foreach (var imageGlowStar in this.ImageGlowStarArray)
            {
                imageGlowStar.color = new Color(imageGlowStar.color.r, imageGlowStar.color.g, imageGlowStar.color.b, 0);
            }
        }

    }
}
