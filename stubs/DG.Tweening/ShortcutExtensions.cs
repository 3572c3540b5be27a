// Stand-in for the DOTween tweening library (DG.Tweening): the DO* shortcuts on engine components that the game calls.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, float end, float duration)
        {
            return DOScale(t, new Vector3(end, end, end), duration);
        }

        public static Tweener DOScale(this Transform t, Vector3 end, float duration)
        {
            return Make(t, () => t.localScale, v => t.localScale = v, end, duration, V3);
        }

        public static Tweener DOMove(this Transform t, Vector3 end, float duration)
        {
            return Make(t, () => t.position, v => t.position = v, end, duration, V3);
        }

        public static Tweener DOMoveY(this Transform t, float end, float duration)
        {
            return Make(t, () => t.position.y, y => { var p = t.position; p.y = y; t.position = p; }, end, duration, F);
        }

        public static Tweener DORotate(this Transform t, Vector3 end, float duration)
        {
            return Make(t, () => t.eulerAngles, v => t.eulerAngles = v, end, duration,
                (a, b, k) => new Vector3(Angle(a.x, b.x, k), Angle(a.y, b.y, k), Angle(a.z, b.z, k)));
        }

        public static Tweener DOPitch(this AudioSource s, float end, float duration)
        {
            return Make(s, () => s.pitch, v => s.pitch = v, end, duration, F);
        }

        public static Tweener DOFade(this AudioSource s, float end, float duration)
        {
            return Make(s, () => s.volume, v => s.volume = v, end, duration, F);
        }

        public static Tweener DOColor(this Graphic text, Color end, float duration)
        {
            return Make(text, () => text.color, v => text.color = v, end, duration,
                (a, b, k) => new Color(F(a.r, b.r, k), F(a.g, b.g, k), F(a.b, b.b, k), F(a.a, b.a, k)));
        }

        public static Tweener DOSizeDelta(this RectTransform rt, Vector2 end, float duration)
        {
            return Make(rt, () => rt.sizeDelta, v => rt.sizeDelta = v, end, duration,
                (a, b, k) => new Vector2(F(a.x, b.x, k), F(a.y, b.y, k)));
        }

        public static Tweener DOMove(this Rigidbody2D rb, Vector2 end, float duration)
        {
            return Make(rb, () => rb.position, v => rb.position = v, end, duration,
                (a, b, k) => new Vector2(F(a.x, b.x, k), F(a.y, b.y, k)));
        }

        static Tweener Make<T>(Component target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            return DOTween.Add(new ValueTweener<T>(target, get, set, end, duration, lerp));
        }

        static float F(float a, float b, float k) { return a + (b - a) * k; }

        static Vector3 V3(Vector3 a, Vector3 b, float k) { return new Vector3(F(a.x, b.x, k), F(a.y, b.y, k), F(a.z, b.z, k)); }

        // Turns the short way round, as a rotation tween does.
        static float Angle(float a, float b, float k) { return a + (((b - a) % 360 + 540) % 360 - 180) * k; }
    }
}
