/*
 * Shows the details of one artifact: names, description, trends, tap cooldown, income, the
 * rendered model, piece collection progress and a looping star glow. ShowPopup fills these only
 * when param carries an artifact id; otherwise only the title is set and the widgets keep whatever
 * they showed before. Artifacts still flagged new are marked seen and reported to the notification
 * controller. The glow loop starts when the show animation finishes and is stopped, with all stars
 * made transparent, before showing and before hiding, while IsBusy reports the show or hide
 * animation as running.
 */
using System;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class ArtifactInfoView : Popup
    {
        public const string ArtifactIdKey = "artifact_id";
        public TitleContainer TitleContainer;
        public Text TextName;
        public Text TextCollectionName;
        public Text TextDescription;
        public TrendIcon Trend1;
        public TrendIcon Trend2;
        public Text TextTrend1;
        public Text TextTrend2;
        public Text TextCooldownTime;
        public Text TextIncome;
        public Image ImageSpotlight;
        public CollectProgressContainer ProgressContainer;
        public UIAnimationClip UIAnimation;
        public Image[] ImageGlowStarArray;
        
        private int _artifactId;
        private IUserArtifact _userArtifact;
        private IArtifactController ArtifactController { get; set; }
        private INotificationController NotificationController { get; set; }
        private IMapObjectRenderController MapObjectRenderController { get; set; }
        private SpriteAtlas IconAtlas { get; set; }

        /// <summary>
        /// Start frame of each star's twinkle, staggered 7 frames apart: star 0 starts at frame 28
        /// and star 4 at frame 0, and a sixth star would wrap back to 28 through the modulo in
        /// PlayGlowStarAnimation.
        /// </summary>
        private readonly int[] StarStartTimeArray = { 28, 21, 14, 7, 0 };

        /// <summary>
        /// Kept so StopGlowStarAnimation can kill the loop; null until the first play.
        /// </summary>
        private Sequence _glowStarLoopSeq;

        public override void Init()
        {
            ArtifactController = GameLogicController.Instance.ArtifactController;
            NotificationController = GameLogicController.Instance.NotificationController;
            MapObjectRenderController = GameLogicController.Instance.MapObjectRenderController;
            IconAtlas = ViewManager.GetIconAtlas();
        }

        public override void ShowPopup(Dictionary<string, object> param = null)
        {
            TitleContainer.SetText(TranslationService.GetTranslatedText("UI_ArtifactInfo_Title"));

            if (param != null && param.ContainsKey(ArtifactIdKey))
            {
                _artifactId = (int) param[ArtifactIdKey];
                _userArtifact = ArtifactController.GetUserArtifact(_artifactId);
                                        
                TextName.text = TranslationService.GetTranslatedText(string.Format("Artifact_{0}", _userArtifact.Id));
                TextCollectionName.text = TranslationService.GetTranslatedText(string.Format("ArtifactCollection_{0}", _userArtifact.CollectionId));
                // The [NEW_LINE] marker in translated descriptions becomes the platform line
                // break.
                TextDescription.text = TranslationService.GetTranslatedText(string.Format("ArtifactDesc_{0}", _userArtifact.Id)).Replace("[NEW_LINE]", Environment.NewLine);
                Trend1.SetTrend(_userArtifact.Trend1);
                Trend2.SetTrend(_userArtifact.Trend2);
                TextTrend1.text = TranslationService.GetTranslatedText(string.Format("UI_Trend_{0}", _userArtifact.Trend1));
                TextTrend2.text = TranslationService.GetTranslatedText(string.Format("UI_Trend_{0}", _userArtifact.Trend2));
                // The cast drops any fraction of the cooldown before formatting.
                TextCooldownTime.text = Converters.ShortTimeText((int) _userArtifact.TapCooldownTime, 2);
                TextIncome.text = Converters.ShortenNumberText(_userArtifact.ArtifactTapValue);
                
                MapObjectRenderController.SetArtifact(_userArtifact, false, true, true);
                if (_userArtifact.IsMultiplePiece)
                {
                    // Pieces are the artifacts whose ParentArtifactId equals this Id; each owned
                    // piece is counted and loaded as a model part named by its Id, so 3 owned out
                    // of 5 pieces gives SetProgress(3, 5).
                    var artifactPieceList = ArtifactController.GetUserArtifactList().Where(x => x.ParentArtifactId == _userArtifact.Id).ToList();
                    int collectedPiece = 0;
                    foreach (var userArtifactPiece in artifactPieceList)
                    {
                        if (userArtifactPiece.IsOwned)
                        {
                            collectedPiece++;
                            MapObjectRenderController.LoadPart(userArtifactPiece.Id.ToString());
                        }
                    }
                                        
                    ProgressContainer.gameObject.SetActive(true);
                    ProgressContainer.SetProgress(collectedPiece, artifactPieceList.Count);
                }
                else
                {
                    ProgressContainer.gameObject.SetActive(false);
                }
                
                // Only artifacts still flagged new are marked seen and reported, under the
                // category name Artifact with this id.
                if (_userArtifact.IsNew)
                {
                    ArtifactController.SetArtifactSeen(_artifactId);
                    NotificationController.OnView("Artifact", _artifactId);
                }
            }
            
            UpdateTranslateText();
            
            // Stopping first kills any earlier loop and keeps the stars transparent while the show
            // animation plays.
            StopGlowStarAnimation();
            UIAnimation.PlayShowAnimation(() => { PlayGlowStarAnimation(); });
        }

        public void OnCrossButtonClicked()
        {
            if (UIAnimation.IsPlaying)
                return;
            
            StopGlowStarAnimation();
            UIAnimation.PlayHideAnimation(() => { ClosePopup(); }, true);
        }

        public override void Back()
        {
            base.Back();
            OnCrossButtonClicked();
        }
        
        private void PlayGlowStarAnimation()
        {
            StopGlowStarAnimation();

            _glowStarLoopSeq = DOTween.Sequence();
            // A loop count of -1 repeats the sequence without end, restarting from the beginning
            // each time.
            _glowStarLoopSeq.SetLoops(-1, LoopType.Restart);

            for (int i = 0; i < ImageGlowStarArray.Length; i++)
            {
                var startTime = StarStartTimeArray[i % StarStartTimeArray.Length];
                // Each star's start frame is converted to seconds with LORVAFENEffect.FrameToSec
                // before its tweens are inserted.
                InsertStarAnimationYellow(_glowStarLoopSeq, ImageGlowStarArray[i], LORVAFENEffect.FrameToSec(startTime));
            }

            _glowStarLoopSeq.Play();
        }
        
        /// <summary>
        /// At startTime the star is snapped to alpha 0 and scale 0.6 by zero-duration tweens, then
        /// five twinkles follow back to back: each InsertStarTwinkle return is added to startTime
        /// so the next begins where the last ended.
        /// </summary>
        private void InsertStarAnimationYellow(Sequence seq, Image imageStar, float startTime)
        {
            seq.Insert(startTime, imageStar.DOFade(0f, 0f).SetEase(Ease.Linear));
            seq.Insert(startTime, imageStar.rectTransform.DOScale(0.6f, 0f).SetEase(Ease.Linear));
            // The tiny offset places the first twinkle just after the reset tweens that share the
            // same start time.
            startTime += 0.0001f;      
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);    
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);                        
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
            seq.Play();
        }
        
        private void StopGlowStarAnimation()
        {
            // Only a playing sequence is killed; the stars are cleared either way.
            if (_glowStarLoopSeq != null && _glowStarLoopSeq.IsPlaying())
            {
                _glowStarLoopSeq.Kill();
            }
            
            foreach (Image image in ImageGlowStarArray)
            {
                // Keeps each star's colour and sets only its alpha to 0.
                image.color = new Color(image.color.r, image.color.g, image.color.b, 0f);
            }
        }
        
        public override bool IsBusy()
        {
            return UIAnimation.IsPlaying;
        }
    }
}
