// Stand-in for DG.Tweening.DOTweenModuleUI (DOTween's UI module): tweens of UI values - colours and alpha
// of graphics, a canvas group's alpha, a layout element's preferred size, a RectTransform's size, and a
// Text typed out letter by letter (DOText).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        private static Color Lerp(Color a, Color b, float p)
        {
            if (p >= 1f)
            {
                return b;
            }
            return new Color(a.r + (b.r - a.r) * p, a.g + (b.g - a.g) * p, a.b + (b.b - a.b) * p, a.a + (b.a - a.a) * p);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return Tweener.Create(target, duration, () =>
            {
                Color start = target.color;
                return p => target.color = Lerp(start, endValue, p);
            });
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return DOColor((Graphic)target, endValue, duration);
        }

        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            return DOColor((Graphic)target, endValue, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Tweener.Create(target, duration, () =>
            {
                float start = target.color.a;
                return p =>
                {
                    Color c = target.color;
                    c.a = ShortcutExtensions.Lerp(start, endValue, p);
                    target.color = c;
                };
            });
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOFade((Graphic)target, endValue, duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return DOFade((Graphic)target, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Tweener.Create(target, duration, () =>
            {
                float start = target.alpha;
                return p => target.alpha = ShortcutExtensions.Lerp(start, endValue, p);
            });
        }

        /// <summary>
        /// snapping is ignored here, and in DOSizeDelta too; DOTween rounds the tweened values to
        /// whole numbers when it is true.
        /// </summary>
        public static Tweener DOPreferredSize(this LayoutElement target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Tweener.Create(target, duration, () =>
            {
                float startWidth = target.preferredWidth;
                float startHeight = target.preferredHeight;
                return p =>
                {
                    target.preferredWidth = ShortcutExtensions.Lerp(startWidth, endValue.x, p);
                    target.preferredHeight = ShortcutExtensions.Lerp(startHeight, endValue.y, p);
                };
            });
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Tweener.Create(target, duration, () =>
            {
                Vector2 start = target.sizeDelta;
                return p => target.sizeDelta = new Vector2(ShortcutExtensions.Lerp(start.x, endValue.x, p), ShortcutExtensions.Lerp(start.y, endValue.y, p));
            });
        }

        /// <summary>
        /// richTextEnabled, scrambleMode and scrambleChars are ignored in this stub. DOTween keeps
        /// rich-text tags whole while typing and, with a scramble mode, fills the letters not yet
        /// shown with random characters.
        /// </summary>
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            string end = endValue ?? "";
            return Tweener.Create(target, duration, () =>
            {
                return p => target.text = p >= 1f ? end : end.Substring(0, (int)Math.Floor(end.Length * p));
            });
        }
    }
}
