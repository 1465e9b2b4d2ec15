/*
 * Gives a button a pressed feel: pressing shrinks a separate target button and slides an optional
 * shadow toward it, and releasing or moving the pointer off tweens both back over TweenPeriod
 * seconds. Awake must run first, because it captures the resting scale, the shadow's resting
 * position and this object's Button, which all three handlers use. Each handler does nothing
 * unless that Button is enabled and interactable and TargetButtonSource is set.
 */
using DG.Tweening;
using LORVAFEN.Controllers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LORVAFEN.UI {
    public class TutorialButtonScale : MonoBehaviour
            , IPointerDownHandler
            , IPointerUpHandler
            , IPointerExitHandler
    {
        /// <summary>
        /// Multiplies the scale captured in Awake. For example, 0.95 on a resting scale of (2,2,2)
        /// tweens the target to (1.9,1.9,1.9).
        /// </summary>
        public float TargetScale = 0.95f;
        public float TweenPeriod = 0.2f;

        public Image ImageShadow;
        public Button TargetButtonSource;

        private Vector3 _shadowPosition;
        /// <summary>
        /// This is the scale of this object, not of TargetButtonSource, read once in Awake. Both
        /// the pressed and the released target scale come from it.
        /// </summary>
        private Vector3 _currentScale;
        /// <summary>
        /// Awake overwrites this with the Button on this same object. Its enabled and interactable
        /// flags gate every press effect.
        /// </summary>
        public Button _button;

        public void Awake() {
            if (ImageShadow != null) {
                _shadowPosition = ImageShadow.transform.localPosition;
            }
            _currentScale = transform.localScale;
            _button = GetComponent<Button>();
        }

        #region IPointerDownHandler implementation
        public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData) {
            if (_button != null &&
                _button.enabled &&
                _button.interactable &&
                TargetButtonSource != null) {
                TargetButtonSource.transform.DOScale(TargetScale * _currentScale, TweenPeriod);
                if (ImageShadow != null) {
                    // Moves the shadow to one fifth of its resting height and sets x and z to
                    // zero. For example, a resting position of (3,-10,0) goes to (0,-2,0).
                    ImageShadow.transform.DOLocalMove(new Vector3(0, _shadowPosition.y / 5, 0), TweenPeriod);
                }
            }
        }
        #endregion

        #region IPointerUpHandler implementation
        public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData) {
            if (_button != null &&
                _button.enabled &&
                _button.interactable &&
                TargetButtonSource != null) {
                TargetButtonSource.transform.DOScale(_currentScale, TweenPeriod);
                if (ImageShadow != null) {
                    ImageShadow.transform.DOLocalMove(_shadowPosition, TweenPeriod);
                }
            }
        }
        #endregion
        #region IPointerExitHandler implementation

        /// <summary>
        /// Restores the same state as a release, so dragging the pointer off a pressed button does
        /// not leave the target shrunk.
        /// </summary>
        public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData) {
            if (_button != null &&
                _button.enabled &&
                _button.interactable &&
                TargetButtonSource != null) {
                TargetButtonSource.transform.DOScale(_currentScale, TweenPeriod);
                if (ImageShadow != null) {
                    ImageShadow.transform.DOLocalMove(_shadowPosition, TweenPeriod);
                }
            }
        }

        #endregion
    }
}
