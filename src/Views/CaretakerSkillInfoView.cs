/*
 * Shows a read-only popup for one caretaker's skills. The caretaker is looked up by the id in the
 * parameter dictionary. The popup fills name, description, rarity and character image, and gives
 * each skill in the caretaker's skill list its own container from SkillContainerArray, hiding the
 * containers left over. A skill at user level 0 displays the value of its level 1 data when that
 * data exists. Once the show animation completes, PlayGlowStarAnimation starts an endlessly
 * looping twinkle over the star images. StopGlowStarAnimation ends that loop and makes the stars
 * transparent before each show and on close. IsBusy reports the popup busy while the show or hide
 * animation plays.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class CaretakerSkillInfoView : Popup
    {
        /// <summary>
        /// Parameter key whose value must be a boxed int, unboxed by a direct cast in ShowPopup.
        /// </summary>
        public const string CaretakerIdKey = "caretaker_id";
        public const string OnBackCallbackKey = "on_back_callback";

        public TitleContainer TitleContainer;
        public Text TextName;
        public RarityBar RarityBar;
        public Text TextDescription;
        public CharacterContainer CharacterContainer;
        /// <summary>
        /// Containers matched to skills by position: container i shows skill i of the caretaker's
        /// skill list.
        /// </summary>
        public CaretakerSkillInfoContainerNew[] SkillContainerArray;

        public UIAnimationClip UIAnimation;
        /// <summary>
        /// Star images animated by the glow loop. Each image takes its start offset from
        /// StarStartTimeArray at the same index.
        /// </summary>
        public Image[] ImageGlowStarArray;
        /// <summary>
        /// Handle of the looping star sequence, kept so it can be killed before a restart or on
        /// close.
        /// </summary>
        private Sequence _glowStarLoopSeq;
        /// <summary>
        /// Start offsets in frames, converted to seconds by FrameToSec. The first star starts 21
        /// frames in and the fourth at zero, so the stars light up in reverse order.
        /// </summary>
        private readonly int[] StarStartTimeArray = { 21, 14, 7, 0 };

        // controller and helper list
        private ICharacterController CharacterController { get; set; }
        private ICaretakerController CaretakerController { get; set; }
        private ICaretakerUpgradeController CaretakerUpgradeController { get; set; }
        private INotificationController NotificationController { get; set; }
        private ICaretakerSkillController CaretakerSkillController { get; set; }
        private IUserCaretaker UserCaretaker { get; set; }
        /// <summary>
        /// Icon atlas cached once in Init and used for every skill icon sprite.
        /// </summary>
        private SpriteAtlas _iconAtlas { get; set; }

        /// <summary>
        /// Caches controllers and the icon atlas. It also prepares the character container for
        /// later LoadCharacter calls.
        /// </summary>
        public override void Init()
        {
            CharacterController = GameLogicController.Instance.CharacterController;
            CaretakerController = GameLogicController.Instance.CaretakerController;
            CaretakerUpgradeController = GameLogicController.Instance.CaretakerUpgradeController;
            NotificationController = GameLogicController.Instance.NotificationController;
            CaretakerSkillController = GameLogicController.Instance.CaretakerSkillController;

            _iconAtlas = ViewManager.GetIconAtlas();
            CharacterContainer.Init(GameLogicController.Instance.CharacterController);
        }

        public override void ShowPopup(Dictionary<string, object> param = null)
        {
            if (param != null)
            {
                if (param.ContainsKey(CaretakerIdKey))
                {
                    // A value stored under this key that is not an int throws InvalidCastException
                    // here.
                    int caretakerId = (int)param[CaretakerIdKey];

                    TitleContainer.SetText(TranslationService.GetTranslatedText("UI_CaretakerInfo_Title"));

                    UserCaretaker = CaretakerController.GetUserCaretaker(caretakerId);
                    TextName.text = TranslationService.GetTranslatedText($"Character_{UserCaretaker.CaretakerId}");
                    TextDescription.text = TranslationService.GetTranslatedText($"CaretakerDesc_{UserCaretaker.CaretakerId}");
                    RarityBar.SetRarity(UserCaretaker.Rarity);

                    // On the first view of a new caretaker, marks it seen and reports the view
                    // under the "Caretaker" category.
                    if (UserCaretaker.IsNew)
                    {
                        CaretakerController.SetCaretakerSeen(UserCaretaker.CaretakerId);
                        NotificationController.OnView("Caretaker", UserCaretaker.CaretakerId);
                    }

                    CharacterContainer.LoadCharacter(caretakerId);
                    // Unowned caretakers are drawn at 20% brightness instead of full white.
                    CharacterContainer.SetColor(UserCaretaker.IsOwned ? Color.white : new Color(0.2f, 0.2f, 0.2f));
                    
                }
            }

            // Skill ids in display order. This is read outside the parameter check, from the
            // current UserCaretaker.
            List<int> caretakerSkillList = UserCaretaker.CaretakerSkillList;

            for (int i = 0; i < SkillContainerArray.Length; i++)
            {
                CaretakerSkillInfoContainerNew container = SkillContainerArray[i];
                if (i < caretakerSkillList.Count)
                {
                    IUserCaretakerSkill caretakerSkill = CaretakerSkillController.GetUserCaretakerSkill(caretakerSkillList[i]);

                    float skillValue = caretakerSkill.SkillValue;
                    // User level 0 previews the level 1 value. If no level 1 data exists, the
                    // skill's own SkillValue stays in place.
                    if (caretakerSkill.UserLevel == 0)
                    {
                        CaretakerSkillLevel data = CaretakerSkillController.GetCaretakerSkillLevel(caretakerSkillList[i], 1); 
                        if (data != null)
                        {
                            skillValue = data.SkillValue;
                        }
                    }
                    
                    container.gameObject.SetActive(true);
                    container.ImageSkillIcon.sprite = _iconAtlas.GetSprite(caretakerSkill.CaretakerSkill.Icon);
                    container.TextSkillName.text = TranslationService.GetTranslatedText($"CaretakerSkill_Name_{caretakerSkill.CaretakerSkillId}");
                    // Fills the description template: [Amount] becomes the value as a percentage
                    // with at most two decimals (for example, 0.15 gives "15%"), and [Name]
                    // becomes the translated location name for the skill's target id.
                    container.TextSkillDescription.text = TranslationService.GetTranslatedText($"CaretakerSkillType_Description_{caretakerSkill.CaretakerSkill.SkillType}")
                        .Replace("[Amount]", $"{(skillValue * 100):0.##}%")
                        .Replace("[Name]", TranslationService.GetTranslatedText($"ExploreLocation_{caretakerSkill.CaretakerSkill.TargetId}"));
                    // The third argument is true only for the container showing the last skill in
                    // the list.
                    container.SetLevel(caretakerSkill.UserLevel, caretakerSkill.CaretakerSkill.TotalLevels, i == caretakerSkillList.Count - 1);
                }
                else
                {
                    // Resets an unused container to level 0 of 0 before hiding it, so no earlier
                    // level display remains.
                    container.SetLevel(0, 0, false);
                    container.gameObject.SetActive(false);
                }
            }

            UpdateTranslateText();

            // Kills any loop from an earlier showing and zeroes star alpha, so the stars are
            // invisible during the show animation.
            StopGlowStarAnimation();
            // The glow loop starts only once the show animation completes.
            UIAnimation.PlayShowAnimation(PlayGlowStarAnimation);
        }

        public void OnCrossButtonClicked()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            // Stops the twinkle before the hide animation, so stars are already transparent while
            // the popup fades out.
            StopGlowStarAnimation();
            UIAnimation.PlayHideAnimation(() =>
            {
                CharacterContainer.UnloadCharacter();
                ClosePopup();
            });
        }

        /// <summary>
        /// Shows the container for a non-empty job name and fills icon and texts from translation
        /// keys built on that name. Buyer and Guard values are multiplied by 100 before display and
        /// Seeker is shown as returned. Unknown job names leave the value text unchanged, and an
        /// empty job hides the container.
        /// </summary>
        private void SetSkillInfoContainerData(CaretakerSkillInfoContainer container, string job, int ability)
        {
            // Check if caretaker has this job
            if (!string.IsNullOrEmpty(job))
            {
                container.gameObject.SetActive(true);
                // Set Data
                container.JobIcon.SetJob(job);
                container.TextDescription.text = TranslationService.GetTranslatedText($"UI_AbilityEffectDesc_{job}");
                container.TextDescriptionShort.text = TranslationService.GetTranslatedText($"UI_AbilityEffectDescShort_{job}");

                // Set current Value (number percentage)
                switch (job)
                {
                    case "Buyer":
                        container.TextCurrentValue.text = $"{CaretakerSkillController.GetBuyArtifactChance(ability) * 100:0.##}%";
                        break;
                    case "Guard":
                        container.TextCurrentValue.text = $"{CaretakerSkillController.GetGuardArtifactRetrieveTimeBonusPercent(ability) * 100:0.##}%";
                        break;
                    case "Seeker":
                        container.TextCurrentValue.text = $"{CaretakerSkillController.GetExplorationTimeBonus(ability):0.##}%";
                        break;
                }
            }
            else
            {
                container.gameObject.SetActive(false);
            }
        }

        public override void Back()
        {
            base.Back();
            
            OnCrossButtonClicked();
        }

        /// <summary>
        /// Clears the previous loop, then builds a single sequence that restarts forever. Each
        /// star's twinkles are inserted at that star's own frame offset, so all stars share one
        /// timeline and repeat together.
        /// </summary>
        private void PlayGlowStarAnimation()
        {
            StopGlowStarAnimation();
            
            _glowStarLoopSeq = DOTween.Sequence();
            // A loop count of -1 makes the DOTween sequence repeat without end, restarting from
            // the beginning each cycle.
            _glowStarLoopSeq.SetLoops(-1, LoopType.Restart);
            
            for (int i = 0; i < ImageGlowStarArray.Length; i++)
            {
                // The modulo uses the star count, so with four stars each star reads its own entry
                // of StarStartTimeArray.
                int startIndex = StarStartTimeArray[i % ImageGlowStarArray.Length];
                
                InsertStarAnimationYellow(_glowStarLoopSeq, ImageGlowStarArray[i], LORVAFENEffect.FrameToSec(startIndex));
            }
            
            _glowStarLoopSeq.Play();
        }

        /// <summary>
        /// At startTime, makes the star invisible and scales it to 0.6 with zero-duration tweens.
        /// It then appends five twinkles back to back. Each InsertStarTwinkle call returns a
        /// duration that advances startTime to the point where the next twinkle begins.
        /// </summary>
        private void InsertStarAnimationYellow(Sequence seq, Image imageStar, float startTime)
        {
            // initial state
            seq.Insert(startTime, imageStar.DOFade(0f, 0).SetEase(Ease.Linear));
            seq.Insert(startTime, imageStar.rectTransform.DOScale(0.6f, 0).SetEase(Ease.Linear));
        
            // starting state
            startTime += 0.0001f;
            // blinks for 5 cycles
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
            // The same twinkle arguments repeat for each of the five cycles, each starting where
            // the previous one ended.
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
        
            // Also called for each star as it is added. PlayGlowStarAnimation plays the finished
            // sequence once more after all stars are inserted.
            seq.Play();
        }

        /// <summary>
        /// Kills the loop only if it is currently playing, and does not complete it. Afterwards it
        /// sets every star's alpha to 0 while keeping its RGB, whether or not a loop existed.
        /// </summary>
        private void StopGlowStarAnimation()
        {
            if (_glowStarLoopSeq != null && _glowStarLoopSeq.IsPlaying())
            {
                _glowStarLoopSeq.Kill(false);
            }
            foreach (Image imageStar in ImageGlowStarArray)
            {
                imageStar.color = new Color(imageStar.color.r, imageStar.color.g, imageStar.color.b, 0f);
            }
        }
        
        /// <summary>
        /// Lets outside callers treat the popup as busy while its show or hide animation is
        /// playing.
        /// </summary>
        public override bool IsBusy()
        {
            return UIAnimation.IsPlaying;
        }
    }
}
