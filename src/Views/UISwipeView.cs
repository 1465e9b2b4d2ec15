/*
 * Detects one horizontal swipe per drag and reports it to an ISwipeController. A drag starts only
 * when the controller allows swiping and no swipe is in progress. Only that pointer is tracked,
 * and once its horizontal travel reaches a fifth of the screen width, the signed distance is
 * reported a single time. Ending the drag clears the state, and ResetDrag is also subscribed to
 * the controller's TriggerResetDrag.
 */
using LORVAFEN.Controllers;
using UnityEngine;
using UnityEngine.EventSystems;

namespace LORVAFEN.Views
{
    public class UISwipeView : DisposableMono, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        private const float ReferenceHeight = 1334f;
        private const float SwipeScreenRatio = 0.2f;

        public bool IsSwiping { get; protected set; }

        private ISwipeController SwipeController { get; set; }

        private bool _isSwipeDetected;
        private int _pointerId;

        public void Init(ISwipeController swipeController)
        {
            ClearDisposables();
            SwipeController = swipeController;
            AddDisposable(PropertyWeakSubscription.Subscribe(SwipeController, () => SwipeController.TriggerResetDrag, ResetDrag));
            ResetDrag();
        }

        public void ResetDrag()
        {
            IsSwiping = false;
            _isSwipeDetected = false;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (IsSwiping || SwipeController == null || !SwipeController.CanSwipe)
            {
                return;
            }

            _pointerId = eventData.pointerId;
            _isSwipeDetected = false;
            IsSwiping = true;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!IsSwiping || _isSwipeDetected || eventData.pointerId != _pointerId)
            {
                return;
            }

            // Distance is scaled to a reference screen 1334 high, so a 300-pixel drag on a screen
            // 667 high counts as 600.
            float delta = (eventData.position.x - eventData.pressPosition.x) * ReferenceHeight / Screen.height;
            // The threshold uses the same scaling, so the scaling cancels out: on a screen 750
            // wide, a 150-pixel drag triggers the swipe.
            if (Mathf.Abs(delta) >= Screen.width * (ReferenceHeight / Screen.height) * SwipeScreenRatio)
            {
                _isSwipeDetected = true;
                SwipeController.OnSwipeDetected(delta);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.pointerId != _pointerId)
            {
                return;
            }

            ResetDrag();
        }
    }
}
