/*
 * Loading screen that shows a "Loading" label in the player's language and animates a two-frame
 * loading image plus two pulsing stars until the view is left. OnEnterView sets the run flag,
 * picks the label text and starts the animation coroutine. OnLeaveView clears the flag, stops all
 * coroutines, drops both loading sprites and forces a garbage collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class LoadingView : DefaultView
    {
        public UnityEngine.UI.Image ImageLoading;
        public Sprite SpriteLoading1;
        public Sprite SpriteLoading2;
        public UnityEngine.UI.Image ImageEffetcStar1;
        public UnityEngine.UI.Image ImageEffetcStar2;
        public UnityEngine.UI.Text TextLoading;
        /// <summary>
        /// Checked on every pass of PlayAnimation's outer loop; only OnLeaveView clears it.
        /// </summary>
        private bool _startAnimation;

        public override void OnEnterView(Dictionary<string, object> param = null)
        {
            _startAnimation = true;
            UpdateLoadingText();
            StartCoroutine(PlayAnimation());
        }

        private void UpdateLoadingText()
        {
            // A stored "language" preference wins over the device language; device languages not
            // listed fall back to "ENG".
            string language = "ENG";
            if (PlayerPrefs.HasKey("language"))
            {
                language = PlayerPrefs.GetString("language", "ENG");
            }
            else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
            {
                language = "ZH";
            }
            else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
            {
                language = "CH";
            }
            else if (Application.systemLanguage == SystemLanguage.Korean)
            {
                language = "KO";
            }
            else if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                language = "JP";
            }
            else if (Application.systemLanguage == SystemLanguage.French)
            {
                language = "FR";
            }
            else if (Application.systemLanguage == SystemLanguage.German)
            {
                language = "DE";
            }
            else
            {
                language = "ENG";
            }

            // Any stored code not listed below gets the default English text.
            switch (language)
            {
                case "ENG":
                    TextLoading.text = "Loading";
                    break;
                case "CH":
                    TextLoading.text = "载入中";
                    break;
                case "ZH":
                    TextLoading.text = "載入中";
                    break;
                case "KO":
                    TextLoading.text = "로딩중";
                    break;
                case "JP":
                    TextLoading.text = "ロード中";
                    break;
                case "DE":
                    TextLoading.text = "Ladevorgang";
                    break;
                case "FR":
                    TextLoading.text = "Chargement";
                    break;
                default:
                    TextLoading.text = "Loading";
                    break;
            }
        }

        private IEnumerator PlayAnimation()
        {
            float timer = 0;
            // One animation step for every 15 frames' worth of time, as converted by
            // LORVAFENEffect.FrameToSec.
            float delay = LORVAFENEffect.FrameToSec(15);
            int frameIndex = 0;
            int starIndex = 0;

            while (_startAnimation)
            {
                // Accumulates real frame time; yielding a plain number in a Unity coroutine only
                // waits one frame, so 0.01 is not a wait length.
                while (timer < delay)
                {
                    timer += Time.deltaTime;
                    yield return 0.01;
                }

                // A loop rather than an if lets a long frame run several steps: if timer reaches
                // 2.5 delays, two steps run and half a delay carries over.
                while (timer >= delay)
                {
                    timer -= delay;
                    // frameIndex alternates 0, 1, 0, 1, switching between the two loading sprites
                    // on each step.
                    if (frameIndex > 1)
                    {
                        frameIndex = 0;
                    }
                    if (frameIndex == 0)
                    {
                        ImageLoading.sprite = SpriteLoading1;
                    }
                    else if (frameIndex == 1)
                    {
                        ImageLoading.sprite = SpriteLoading2;
                    }
                    ++frameIndex;


                    // starIndex cycles 0 to 3: star 1 is fullest at step 1 and star 2 at step 2,
                    // while steps 0 and 3 dim them, so the pair pulses in turn.
                    if (starIndex > 3)
                    {
                        starIndex = 0;
                    }

                    switch (starIndex)
                    {
                        case 0:
                            this.ImageEffetcStar1.rectTransform.localScale = new Vector3(.6f, .6f, 1);
                            this.ImageEffetcStar1.color = new Color(1, 1, 1, 0.6f);

                            this.ImageEffetcStar2.rectTransform.localScale = new Vector3(.4f, .4f, 1);
                            this.ImageEffetcStar2.color = new Color(1, 1, 1, 0.3f);
                            break;
                        case 1:
                            this.ImageEffetcStar1.rectTransform.localScale = new Vector3(.9f, .9f, 1);
                            this.ImageEffetcStar1.color = new Color(1, 1, 1, 1);

                            this.ImageEffetcStar2.rectTransform.localScale = new Vector3(.6f, .6f, 1);
                            this.ImageEffetcStar2.color = new Color(1, 1, 1, 0.6f);
                            break;
                        case 2:
                            this.ImageEffetcStar1.rectTransform.localScale = new Vector3(.6f, .6f, 1);
                            this.ImageEffetcStar1.color = new Color(1, 1, 1, 0.6f);

                            this.ImageEffetcStar2.rectTransform.localScale = new Vector3(.9f, .9f, 1);
                            this.ImageEffetcStar2.color = new Color(1, 1, 1, 1f);
                            break;
                        case 3:
                            this.ImageEffetcStar1.rectTransform.localScale = new Vector3(.4f, .4f, 1);
                            this.ImageEffetcStar1.color = new Color(1, 1, 1, 0.3f);
                            this.ImageEffetcStar2.rectTransform.localScale = new Vector3(.6f, .6f, 1);
                            this.ImageEffetcStar2.color = new Color(1, 1, 1, 0.6f);
                            break;
                    }
                    ++starIndex;
                }
            }
        }

        public override void OnLeaveView()
        {
            _startAnimation = false;
            // Stops PlayAnimation at once instead of waiting for it to see the cleared flag.
            this.StopAllCoroutines();

            this.SpriteLoading1 = null;
            this.SpriteLoading2 = null;

            System.GC.Collect();
        }
    }
}
