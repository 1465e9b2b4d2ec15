/*
 * Declares swiping between block indices: a swipe flag, the current index, triggers for drag
 * resets and pan animations, and calls to swipe, jump to a block, recompute the range and animate
 * a pan. MapController calls UpdateSwipableRange after each layout change.
 */
using System;
using System.ComponentModel;

namespace LORVAFEN.Controllers
{
    public interface ISwipeController : INotifyPropertyChanged
    {
        bool CanSwipe { get; set; }
        int CurrentIndex { get; }
        bool TriggerResetDrag { get; }
        SwipeController.PanAnimationParam TriggerPanAnimation { get; }

        void OnSwipeDetected(float direction);
        void SetBlock(int block);
        void ResetDrag();
        void UpdateSwipableRange();
        void PlayPanAnimation(int block, float duration, Action cb, bool isDecelerate = false);
    }
}
