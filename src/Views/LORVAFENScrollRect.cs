/*
 * A ScrollRect with one addition: stop any glide, then jump to the top.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class LORVAFENScrollRect : ScrollRect
    {
        public void SetScrollToTop()
        {
            StopMovement();
            verticalNormalizedPosition = 1f;
        }
    }
}
