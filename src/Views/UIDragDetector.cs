/*
 * Tracks a horizontal drag from one pointer and reports it as a swipe. OnBeginDrag takes the first
 * pointer while no drag is active and animation is off. OnDrag measures the horizontal distance
 * from the press point and, once it reaches MapSwipePercentLimit of the screen width, calls
 * OnSwipeCb on every further drag event. OnEndDrag from that pointer clears the state.
 * SetIsAnimating(true) blocks both new drags and updates.
 */
using System;
using LORVAFEN.Models;
using UnityEngine;
using UnityEngine.EventSystems;

namespace LORVAFEN.Views
{
    public class UIDragDetector : DisposableMono, IEndDragHandler, IDragHandler, IBeginDragHandler
    {
        public bool IsDragging { get; protected set; }
        public bool IsAnimating { get; protected set; }
        public bool IsSwiping { get { return _dragBegin; } }

        public Action<float> OnSwipeCb { get; set; }

        private Vector3 _dragDelta;
        private bool _dragBegin;
        private float _cameraDelta;
        private int _pointerId;

        public void Init(Action<float> onSwipeCb)
        {
            OnSwipeCb = onSwipeCb;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (IsDragging || IsAnimating)
            {
                return;
            }

            // A second begin-drag during an active drag is ignored, so the first pointer keeps
            // control.
            if (_dragBegin)
            {
                return;
            }

            _pointerId = eventData.pointerId;
            _dragBegin = true;
            _cameraDelta = 0;
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Events from other pointers are ignored. Before the first begin-drag, _pointerId is
            // 0.
            if (eventData.pointerId != _pointerId)
            {
                return;
            }

            if (IsDragging || IsAnimating)
            {
                return;
            }

            if (_dragBegin)
            {
                _dragDelta = eventData.position - eventData.pressPosition;
                // The distance is converted to units of the reference screen height, so the same
                // swipe measures alike across resolutions.
                _dragDelta *= MapConfig.ScreenRefHight / Screen.height;
                _cameraDelta = _dragDelta.x;

                // Both sides use the same height factor, so this is the raw distance compared with
                // a fraction of the screen width. The callback fires again on every event past the
                // limit, not once per drag.
                if (Mathf.Abs(_cameraDelta) >= Screen.width * (MapConfig.ScreenRefHight / Screen.height) * MapConfig.MapSwipePercentLimit)
                {
                    if (OnSwipeCb != null)
                    {
                        OnSwipeCb(_cameraDelta);
                    }
                }
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.pointerId != _pointerId)
            {
                return;
            }

            if (IsDragging)
            {
                IsDragging = false;
            }

            // Clearing the flag ends IsSwiping and lets the next begin-drag take a pointer.
            _dragBegin = false;
        }

        public void SetIsAnimating(bool isAnimating)
        {
            IsAnimating = isAnimating;
        }
    }
}
