// Stand-in for DG.Tweening.ShortcutExtensions (DOTween): tweens of a Transform's position, scale and
// rotation. Moves and scales go linearly from the value read when the tween starts to the end value;
// rotations go through Euler angles (Fast: the shorter way per axis; FastBeyond360: as given;
// LocalAxisAdd: by the given angles). Punch and shake tweens swing about the start value and end on it.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static float Lerp(float a, float b, float p)
        {
            return p >= 1f ? b : a + (b - a) * p;
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float p)
        {
            return p >= 1f ? b : new Vector3(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p, a.z + (b.z - a.z) * p);
        }

        // A swing that starts and ends at 0: vibrato half-waves fading out over the tween.
        private static float Swing(float p, int vibrato)
        {
            if (p <= 0f || p >= 1f)
            {
                return 0f;
            }
            return (float)(Math.Sin(p * Math.PI * Math.Max(vibrato, 1)) * (1.0 - p));
        }

        /// <summary>
        /// snapping is ignored here and in every other move in this class; DOTween rounds the
        /// values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweener.Create(target, duration, () =>
            {
                Vector3 start = target.localPosition;
                return p => target.localPosition = Lerp(start, endValue, p);
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweener.Create(target, duration, () =>
            {
                float start = target.localPosition.x;
                return p =>
                {
                    Vector3 v = target.localPosition;
                    target.localPosition = new Vector3(Lerp(start, endValue, p), v.y, v.z);
                };
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweener.Create(target, duration, () =>
            {
                float start = target.localPosition.y;
                return p =>
                {
                    Vector3 v = target.localPosition;
                    target.localPosition = new Vector3(v.x, Lerp(start, endValue, p), v.z);
                };
            });
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweener.Create(target, duration, () =>
            {
                float start = target.position.x;
                return p =>
                {
                    Vector3 v = target.position;
                    target.position = new Vector3(Lerp(start, endValue, p), v.y, v.z);
                };
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweener.Create(target, duration, () =>
            {
                float start = target.position.y;
                return p =>
                {
                    Vector3 v = target.position;
                    target.position = new Vector3(v.x, Lerp(start, endValue, p), v.z);
                };
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Create(target, duration, () =>
            {
                Vector3 start = target.localScale;
                return p => target.localScale = Lerp(start, endValue, p);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Tweener.Create(target, duration, () =>
            {
                float start = target.localScale.x;
                return p =>
                {
                    Vector3 v = target.localScale;
                    target.localScale = new Vector3(Lerp(start, endValue, p), v.y, v.z);
                };
            });
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Tweener.Create(target, duration, () =>
            {
                float start = target.localScale.y;
                return p =>
                {
                    Vector3 v = target.localScale;
                    target.localScale = new Vector3(v.x, Lerp(start, endValue, p), v.z);
                };
            });
        }

        public static Tweener DOScaleZ(this Transform target, float endValue, float duration)
        {
            return Tweener.Create(target, duration, () =>
            {
                float start = target.localScale.z;
                return p =>
                {
                    Vector3 v = target.localScale;
                    target.localScale = new Vector3(v.x, v.y, Lerp(start, endValue, p));
                };
            });
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Tweener.Create(target, duration, () =>
            {
                Vector3 start = target.localRotation.eulerAngles;
                Vector3 end;
                if (mode == RotateMode.LocalAxisAdd)
                {
                    end = start + endValue;
                }
                else if (mode == RotateMode.FastBeyond360)
                {
                    end = endValue;
                }
                else
                {
                    end = new Vector3(start.x + DeltaAngle(start.x, endValue.x), start.y + DeltaAngle(start.y, endValue.y), start.z + DeltaAngle(start.z, endValue.z));
                }
                return p => target.localRotation = Quaternion.Euler(Lerp(start, end, p));
            });
        }

        /// <summary>
        /// mode is ignored in this stub. Each update adds only the share of byValue since the last
        /// one (p 0.3 then 0.5 adds 0.2 × byValue).
        /// </summary>
        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Tweener.Create(target, duration, () =>
            {
                float last = 0f;
                return p =>
                {
                    float step = p - last;
                    last = p;
                    target.localRotation = Quaternion.Euler(target.localRotation.eulerAngles + byValue * step);
                };
            });
        }

        /// <summary>
        /// elasticity is ignored here and in DOPunchScale. In DOTween it sets how far the punch
        /// swings back past the start value; here the swing is the same for any value.
        /// </summary>
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return Tweener.Create(target, duration, () =>
            {
                Quaternion start = target.localRotation;
                Vector3 startAngles = start.eulerAngles;
                return p => target.localRotation = p >= 1f ? start : Quaternion.Euler(startAngles + punch * Swing(p, vibrato));
            });
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return Tweener.Create(target, duration, () =>
            {
                Vector3 start = target.localScale;
                return p => target.localScale = p >= 1f ? start : start + punch * Swing(p, vibrato);
            });
        }

        /// <summary>
        /// randomness and fadeOut are ignored in this stub. DOTween shakes in random directions and
        /// fades only when fadeOut is true; this swing stays along strength and always fades.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return Tweener.Create(target, duration, () =>
            {
                Vector3 start = target.localScale;
                return p => target.localScale = p >= 1f ? start : start + strength * Swing(p, vibrato);
            });
        }

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return DOShakeScale(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);
        }

        private static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }
    }
}
