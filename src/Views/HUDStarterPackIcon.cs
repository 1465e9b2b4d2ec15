/*
 * Shows a starter-pack offer on the HUD: a countdown text, the caretaker character from the pack's
 * first "Caretaker" bundle entry, and frame and star sprites chosen by that caretaker's rarity.
 * Init must run before SetStarterPack, because it fetches the caretaker controller that
 * SetStarterPack queries. While a pack is set, a looping sequence spins the frame and twinkles the
 * stars. Setting null hides the icon and stops that loop, and Update refreshes the countdown every
 * frame while a pack is bound.
 */
using System;
using DG.Tweening;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class HUDStarterPackIcon : DisposableMono
    {
        public const string NormalFrameConfigName = "Normal";
        public const string PremiumFrameConfigName = "Premium";

        /// <summary>
        /// Its Name is matched against NormalFrameConfigName or PremiumFrameConfigName by
        /// SetConfig.
        /// </summary>
        [Serializable]
        public class Config
        {
            public string Name;
            public Sprite SpriteFrame;
            public Sprite SpriteStar;
        }

        public Image ImageFrameBg;
        public Image[] ImageStarArray;
        public CharacterContainer CharacterContainer;
        public Text TextRemainTime;
        public Config[] ConfigArray;

        private IStarterPack _starterPack;
        private DG.Tweening.Sequence _seq;
        private DG.Tweening.Sequence _rotateSeq;

        private ICaretakerController CaretakerController { get; set; }

        public void Init(ICharacterController characterController)
        {
            CaretakerController = GameLogicController.Instance.CaretakerController;

            CharacterContainer.Init(characterController);
        }

        public void SetStarterPack(IStarterPack starterPack)
        {
            _starterPack = starterPack;
            if(_starterPack != null)
            {
                this.gameObject.SetActive(true);
                this.TextRemainTime.text = Converters.ShortTimeText((int)_starterPack.RemainTime, digitCount:1);
                
                for (int i = 0; i < _starterPack.BundleDetail.StoreProductBundleCount; i++)
                {
                    var bundle = _starterPack.BundleDetail.GetStoreProductBundle(i);
                    // Only the first caretaker entry is used, because the loop breaks after it;
                    // its ActualAmount is read as the character id.
                    if (bundle.ProductType == "Caretaker")
                    {
                        var characterId = (int)bundle.ActualAmount;
                        CharacterContainer.LoadCharacter(characterId);

                        var userCaretaker = CaretakerController.GetUserCaretaker(characterId);
                        // Rarity 6 selects the premium look and any other rarity the normal one.
                        // If the user has no such caretaker, the sprites already set stay
                        // unchanged.
                        if(userCaretaker!=null)
                        {
                            var rarity = userCaretaker.Rarity;
                            switch(rarity)
                            {
                                case 6:
                                    SetConfig(PremiumFrameConfigName);
                                    break;
                                default:
                                    SetConfig(NormalFrameConfigName);
                                    break;
                            }
                        }
                        break;
                    }
                }

                PlayAnimation();
            }
            else
            {
                this.gameObject.SetActive(false);
                StopAnimation();
            }
        }

        /// <summary>
        /// The first config with a matching Name wins; if none matches, the frame and stars keep
        /// their current sprites.
        /// </summary>
        public void SetConfig(string name)
        {
            foreach(var config in ConfigArray)
            {
                if(config.Name == name)
                {
                    this.ImageFrameBg.sprite = config.SpriteFrame;
                    foreach(var image in ImageStarArray)
                    {
                        image.sprite = config.SpriteStar;
                    }
                    break;
                }
            }
        }

        public void PlayAnimation()
        {
            // Returning early keeps repeated SetStarterPack calls from stacking duplicate loops.
            if(_rotateSeq!=null && _rotateSeq.IsPlaying())
            {
                return;
            }

            _rotateSeq = DG.Tweening.DOTween.Sequence();

            // Loops forever, restarting from the start. The frame adds -360 degrees over 8 seconds
            // at linear speed, so each pass is one full turn.
            _rotateSeq.SetLoops(-1, DG.Tweening.LoopType.Restart);
            _rotateSeq.Insert(0, this.ImageFrameBg.transform.DOLocalRotate(new Vector3(0, 0, -360), 8, RotateMode.LocalAxisAdd).SetEase(Ease.Linear));

            for(int i = 0; i < ImageStarArray.Length; i++)
            {
                ImageStarArray[i].color = LORVAFENEffect.ZeroAlpha;
                // Stars start staggered by 0.33 seconds each; for example, star 2 starts at 0.66.
                // Each star then chains six twinkles, because every call's returned length is
                // added to the next start time. Even-indexed stars use duration 6, and odd ones
                // use duration 9 with amplitude 4 and offset size 11.
                var time = (i % ImageStarArray.Length) * 0.33f;

                for (int j = 0; j < 6; j++)
                {
                    if (i % 2 == 0)
                    {
                        time += LORVAFENEffect.InsertStarTwinkle(_rotateSeq, ImageStarArray[i], time, duration: 6);
                    }
                    else
                    {
                        time += LORVAFENEffect.InsertStarTwinkle(_rotateSeq, ImageStarArray[i], time, duration: 9, amplitude: 4, offsetSize: 11);
                    }
                }
            }

            _rotateSeq.Play();
        }

        public void StopAnimation()
        {
            if (_rotateSeq != null && _rotateSeq.IsPlaying())
            {
                // Rewinding before the kill returns the frame rotation and star colours to their
                // start values instead of freezing them mid-loop.
                _rotateSeq.Rewind(includeDelay: true);
                _rotateSeq.Kill();
            }
        }

        public void OnClicked()
        {

        }

        public void Update()
        {
            if (_starterPack!=null)
            {
                // Runs every frame without the digitCount argument that SetStarterPack passes.
                this.TextRemainTime.text = Converters.ShortTimeText((int)_starterPack.RemainTime);
            }
        }
    }
}
