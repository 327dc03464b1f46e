// Stands in for DOTween's settings and shortcut extension methods (DG.Tweening): SetEase, SetLoops,
// SetDelay, OnComplete and the DO* calls the game makes; each captures its start value when it starts.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static float L(float a, float b, float f) => a + (b - a) * f;
        static Vector3 L(Vector3 a, Vector3 b, float f) => a + (b - a) * f;

        public static Tweener DOScale(this Transform t, Vector3 end, float d)
        {
            Vector3 s = default;
            return new Tweener(t, d, () => s = t.localScale, f => t.localScale = L(s, end, f));
        }

        public static Tweener DOMove(this Transform t, Vector3 end, float d)
        {
            Vector3 s = default;
            return new Tweener(t, d, () => s = t.position, f => t.position = L(s, end, f));
        }

        public static Tweener DOLocalMoveY(this Transform t, float end, float d)
        {
            float s = 0;
            return new Tweener(t, d, () => s = t.localPosition.y, f =>
            {
                Vector3 p = t.localPosition;
                t.localPosition = new Vector3(p.x, L(s, end, f), p.z);
            });
        }

        // FastBeyond360 turns the whole difference to the end angles.
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float d, RotateMode mode)
        {
            Vector3 s = default;
            // The mode argument is ignored in this stub, which always interpolates the raw Euler
            // angles. RotateMode.Fast therefore also takes the long way: from 350 to 10 degrees it
            // turns 340, whereas DOTween's Fast mode turns 20.
            return new Tweener(t, d, () => s = t.localEulerAngles, f => t.localEulerAngles = L(s, end, f));
        }

        // A linear path from the current local position through the way points at constant speed.
        public static Tweener DOLocalPath(this Transform t, Vector3[] path, float d, PathType pathType, PathMode pathMode, int resolution)
        {
            // pathType, pathMode and resolution are ignored in this stub, so a CatmullRom path
            // runs along straight segments between the points, whereas DOTween curves smoothly
            // through them.
            var pts = new List<Vector3>();
            float total = 0;
            return new Tweener(t, d, () =>
            {
                pts.Clear();
                pts.Add(t.localPosition);
                pts.AddRange(path);
                total = 0;
                for (int i = 1; i < pts.Count; i++) total += (pts[i] - pts[i - 1]).magnitude;
            }, f =>
            {
                float left = f * total;
                for (int i = 1; i < pts.Count; i++)
                {
                    float len = (pts[i] - pts[i - 1]).magnitude;
                    if (left <= len || i == pts.Count - 1)
                    {
                        t.localPosition = len > 0 ? L(pts[i - 1], pts[i], Math.Min(left / len, 1)) : pts[i];
                        return;
                    }
                    left -= len;
                }
            });
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float d)
        {
            Vector2 s = default;
            return new Tweener(t, d, () => s = t.anchoredPosition,
                f => t.anchoredPosition = new Vector2(L(s.x, end.x, f), L(s.y, end.y, f)));
        }

        public static Tweener DOAnchorPosX(this RectTransform t, float end, float d)
        {
            float s = 0;
            return new Tweener(t, d, () => s = t.anchoredPosition.x,
                f => t.anchoredPosition = new Vector2(L(s, end, f), t.anchoredPosition.y));
        }

        public static Tweener DOAnchorPosY(this RectTransform t, float end, float d)
        {
            float s = 0;
            return new Tweener(t, d, () => s = t.anchoredPosition.y,
                f => t.anchoredPosition = new Vector2(t.anchoredPosition.x, L(s, end, f)));
        }

        public static Tweener DOColor(this Graphic g, Color end, float d)
        {
            Color s = default;
            return new Tweener(g, d, () => s = g.color,
                f => g.color = new Color(L(s.r, end.r, f), L(s.g, end.g, f), L(s.b, end.b, f), L(s.a, end.a, f)));
        }

        public static Tweener DOFade(this Graphic g, float end, float d)
        {
            float s = 0;
            return new Tweener(g, d, () => s = g.color.a, f => { Color c = g.color; c.a = L(s, end, f); g.color = c; });
        }

        public static Tweener DOFade(this SpriteRenderer r, float end, float d)
        {
            float s = 0;
            return new Tweener(r, d, () => s = r.color.a, f => { Color c = r.color; c.a = L(s, end, f); r.color = c; });
        }

        public static Tweener DOFade(this CanvasGroup g, float end, float d)
        {
            float s = 0;
            return new Tweener(g, d, () => s = g.alpha, f => g.alpha = L(s, end, f));
        }
    }
}
