/*
 * Gives a button a pressed feel. Pointer down tweens the object to TargetScale times its
 * Awake-time scale and slides an optional shadow image up by ShadowDelta, and pointer up or exit
 * tweens both back over TweenPeriod seconds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

namespace LORVAFEN.UI
{
    public class ButtonScale : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
    {
        public float TargetScale = 0.95f;
        public float TweenPeriod = 0.2f;
        public Image ImageShadow;
        public float ShadowDelta = 6;
        private Vector3 _shadowPosition;
        private Vector3 _currentScale;
        private Button _button;

        /// <summary>
        /// Rest scale and shadow position are captured once here, and every release tween returns
        /// to these stored values.
        /// </summary>
        public void Awake()
        {
            if (ImageShadow != null)
            {
                _shadowPosition = ImageShadow.rectTransform.localPosition;
            }
            _currentScale = transform.localScale;

            _button = GetComponent<Button>();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Nothing animates unless a Button on this object is enabled and interactable.
            // Example: rest scale (1, 1, 1) with TargetScale 0.95 tweens to (0.95, 0.95, 0.95).
            if (_button != null && _button.enabled && _button.interactable)
            {
                transform.DOScale(TargetScale * _currentScale, TweenPeriod);
                if (ImageShadow != null)
                {
                    // The pressed position keeps only the stored y plus ShadowDelta; x and z
                    // become 0.
                    ImageShadow.rectTransform.DOLocalMove(new Vector3(0, _shadowPosition.y + ShadowDelta), TweenPeriod);
                }
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (_button != null && _button.enabled && _button.interactable)
            {
                transform.DOScale(_currentScale, TweenPeriod);
                if (ImageShadow != null)
                {
                    ImageShadow.rectTransform.DOLocalMove(_shadowPosition, TweenPeriod);
                }
            }
        }

        /// <summary>
        /// Exit restores the same way as pointer up, so dragging off a pressed button also releases
        /// the look.
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            if (_button != null && _button.enabled && _button.interactable)
            {
                transform.DOScale(_currentScale, TweenPeriod);
                if (ImageShadow != null)
                {
                    ImageShadow.rectTransform.DOLocalMove(_shadowPosition, TweenPeriod);
                }
            }
        }
    }
}
