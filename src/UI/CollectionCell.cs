/*
 * Displays one ICollectable as an icon cell with hidden, owned, new and trend states. Init must
 * run first, because it supplies the icon atlas, the translation service and the icon
 * RectTransform that UpdateCell uses. SetData then stores the item and redraws the cell. Each
 * redraw hides the progress counter, which SetProgress can show again afterwards. A new item gets
 * a looping wobble on its tag, held in _newAnimationSeq. The wobble is stopped whenever the tag is
 * hidden or the cell turns hidden.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LORVAFEN.Models;
using DG.Tweening;
using LORVAFEN.Service;
using LORVAFEN.UI;
namespace LORVAFEN.UI
{
    public class CollectionCell : MonoBehaviour
    {
        public Image ImageFrame;
        public Image ImageBg;
        public Image ImageIcon;
        public Image ImageHiddenBg;
        public Image ImageNewTag;
        public CollectProgressContainer ProgressContainer;
        public Text TextNew;
        public TrendIcon TrendIcon1;
        public TrendIcon TrendIcon2;
        RectTransform _iconRectTransform;
        Sequence _newAnimationSeq;

        private ITranslationService TranslationService { get; set; }
        private SpriteAtlas IconAtlas { get; set; }
        public ICollectable Data { get; protected set; }
        public Action<CollectionCell> OnClickCB { get; set; }
        /// <summary>
        /// When false, discovery and ownership are ignored, so every non-null item shows its icon
        /// at full color.
        /// </summary>
        public bool HasHiddenState { get; set; }

        public void Init(SpriteAtlas iconAtlas, ITranslationService translationService, bool haveHiddenState = false)
        {
            IconAtlas = iconAtlas;
            TranslationService = translationService;
            HasHiddenState = haveHiddenState;

            _iconRectTransform = ImageIcon.GetComponent<RectTransform>();
        }

        public void OnClick()
        {
            if (OnClickCB != null)
            {
                OnClickCB(this);
            }
        }

        public void SetData(ICollectable data)
        {
            Data = data;
            UpdateCell();
        }

        public void UpdateCell()
        {
            if (ProgressContainer != null)
            {
                ProgressContainer.gameObject.SetActive(false);
            }

            if (Data != null)
            {
                // The hidden background appears only for an undiscovered item when the hidden
                // state is enabled. That same case falls through to SetHidden below.
                ImageHiddenBg.gameObject.SetActive(!Data.IsDiscovered && HasHiddenState);

                if (Data.IsDiscovered || !HasHiddenState)
                {
                    ImageIcon.sprite = IconAtlas.GetSprite(Data.Icon);
                    ImageIcon.SetNativeSize();
                    ImageIcon.gameObject.SetActive(ImageIcon.sprite != null);

                    // With the hidden state enabled, items that are discovered but not owned are
                    // dimmed to 25% gray.
                    ImageIcon.color = Data.IsOwned || !HasHiddenState ? Color.white : new Color(0.25f, 0.25f, 0.25f, 1.0f);

                    if (ImageIcon.sprite != null)
                    {
                        // After SetNativeSize, sizeDelta multiplied by pixelsPerUnit gives the
                        // sprite size in pixels, which matches the unit of sprite.pivot. For
                        // example, a 128x64 sprite with pivot (64, 16) gets pivot (0.5, 0.25), so
                        // the icon is placed by its sprite's own pivot.
                        var texSize = _iconRectTransform.sizeDelta;
                        texSize *= ImageIcon.pixelsPerUnit;
                        var pivot = ImageIcon.sprite.pivot;
                        var newPivot = new Vector2(pivot.x / texSize.x, pivot.y / texSize.y);

                        _iconRectTransform.pivot = newPivot;
                    }

                    if (ImageNewTag != null)
                    {
                        ImageNewTag.gameObject.SetActive(Data.IsNew);
                        if (Data.IsNew)
                        {
                            if (TextNew != null)
                            {
                                TextNew.text = TranslationService.GetTranslatedText("UI_New").ToUpper();
                            }
                            PlayNewAnimation();
                        }
                    }

                    if (TrendIcon1 != null)
                    {
                        TrendIcon1.SetTrend(Data.Trend1);
                    }

                    if (TrendIcon2 != null)
                    {
                        TrendIcon2.SetTrend(Data.Trend2);
                    }
                }
                else
                {
                    SetHidden();
                }
            }
            else
            {
                SetHidden();
            }
        }

        void PlayNewAnimation()
        {
            ResetNewAnimation();
            // isActiveAndEnabled also requires the whole hierarchy to be active, so a cell updated
            // while inactive gets no animation.
            if (ImageNewTag.isActiveAndEnabled)
            {
                // Clears any tilt left behind by a loop that was killed mid-wobble.
                ImageNewTag.rectTransform.localRotation = Quaternion.identity;

                _newAnimationSeq = DOTween.Sequence();
                // -1 loops forever. One cycle is FrameToSec(13) of rest, then six FrameToSec(3)
                // rotations that swing to -6.4, 7.3 and -6.4 degrees with a return to 0 after
                // each, then 2 seconds of rest.
                _newAnimationSeq.SetLoops(-1);
                _newAnimationSeq.AppendInterval(LORVAFENEffect.FrameToSec(13));
                _newAnimationSeq.Append(ImageNewTag.rectTransform.DOLocalRotate(new Vector3(0, 0, -6.4f), LORVAFENEffect.FrameToSec(3)));
                _newAnimationSeq.Append(ImageNewTag.rectTransform.DOLocalRotate(new Vector3(0, 0, 0), LORVAFENEffect.FrameToSec(3)));
                _newAnimationSeq.Append(ImageNewTag.rectTransform.DOLocalRotate(new Vector3(0, 0, 7.3f), LORVAFENEffect.FrameToSec(3)));
                _newAnimationSeq.Append(ImageNewTag.rectTransform.DOLocalRotate(new Vector3(0, 0, 0), LORVAFENEffect.FrameToSec(3)));
                _newAnimationSeq.Append(ImageNewTag.rectTransform.DOLocalRotate(new Vector3(0, 0, -6.4f), LORVAFENEffect.FrameToSec(3)));
                _newAnimationSeq.Append(ImageNewTag.rectTransform.DOLocalRotate(new Vector3(0, 0, 0), LORVAFENEffect.FrameToSec(3)));
                _newAnimationSeq.AppendInterval(2);

                _newAnimationSeq.Play();
            }
        }

        void ResetNewAnimation()
        {
            // Only a playing sequence is killed, but the reference is dropped in every case.
            if (_newAnimationSeq != null && _newAnimationSeq.IsPlaying())
            {
                _newAnimationSeq.Kill();
            }
            _newAnimationSeq = null;
        }

        public void SetProgress(int current, int total)
        {
            // Null or new items get no progress counter, so it never appears alongside the new
            // tag.
            if (Data != null && !Data.IsNew)
            {
                if (ProgressContainer != null)
                {
                    ProgressContainer.gameObject.SetActive(true);
                    ProgressContainer.SetProgress(current, total);
                }
            }
        }

        void SetHidden()
        {
            // The icon object stays active but has no sprite and is fully transparent.
            ImageIcon.sprite = null;
            ImageIcon.color = new Color(0,0,0,0);

            if (ImageNewTag != null)
            {
                ImageNewTag.gameObject.SetActive(false);
                ResetNewAnimation();
            }
            if (TrendIcon1 != null)
            {
                TrendIcon1.SetTrend(null);
            }
            if (TrendIcon2 != null)
            {
                TrendIcon2.SetTrend(null);
            }
            ImageHiddenBg.gameObject.SetActive(true);
        }

        public void HideTrend()
        {
            if (TrendIcon1 != null)
            {
                TrendIcon1.SetTrend(null);
            }
            if (TrendIcon2 != null)
            {
                TrendIcon2.SetTrend(null);
            }
        }

        public void HideNewFlag()
        {
            // Acts only while the tag is active, so a repeated call does nothing.
            if (ImageNewTag != null && ImageNewTag.gameObject.activeSelf)
            {
                ImageNewTag.gameObject.SetActive(false);
                ResetNewAnimation();
            }
        }
    }
}
