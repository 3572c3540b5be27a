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
            return Make(t, () => t.localScale, v => t.localScale = v, end, duration, LerpVector3);
        }

        public static Tweener DOMove(this Transform t, Vector3 end, float duration)
        {
            return Make(t, () => t.position, v => t.position = v, end, duration, LerpVector3);
        }

        public static Tweener DOMoveY(this Transform t, float end, float duration)
        {
            return Make(t, () => t.position.y, y => { var p = t.position; p.y = y; t.position = p; }, end, duration, Lerp);
        }

        public static Tweener DORotate(this Transform t, Vector3 end, float duration)
        {
            return Make(t, () => t.eulerAngles, v => t.eulerAngles = v, end, duration,
                (a, b, k) => new Vector3(Angle(a.x, b.x, k), Angle(a.y, b.y, k), Angle(a.z, b.z, k)));
        }

        public static Tweener DOPitch(this AudioSource s, float end, float duration)
        {
            return Make(s, () => s.pitch, v => s.pitch = v, end, duration, Lerp);
        }

        public static Tweener DOFade(this AudioSource s, float end, float duration)
        {
            return Make(s, () => s.volume, v => s.volume = v, end, duration, Lerp);
        }

        public static Tweener DOColor(this Graphic graphic, Color end, float duration)
        {
            return Make(graphic, () => graphic.color, v => graphic.color = v, end, duration,
                (a, b, k) => new Color(Lerp(a.r, b.r, k), Lerp(a.g, b.g, k), Lerp(a.b, b.b, k), Lerp(a.a, b.a, k)));
        }

        public static Tweener DOSizeDelta(this RectTransform rt, Vector2 end, float duration)
        {
            return Make(rt, () => rt.sizeDelta, v => rt.sizeDelta = v, end, duration,
                (a, b, k) => new Vector2(Lerp(a.x, b.x, k), Lerp(a.y, b.y, k)));
        }

        public static Tweener DOMove(this Rigidbody2D rb, Vector2 end, float duration)
        {
            // This stub writes the body's position directly, whereas DOTween's own Rigidbody2D
            // move tween drives the body through MovePosition.
            return Make(rb, () => rb.position, v => rb.position = v, end, duration,
                (a, b, k) => new Vector2(Lerp(a.x, b.x, k), Lerp(a.y, b.y, k)));
        }

        static Tweener Make<T>(Component target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            return DOTween.Add(new ValueTweener<T>(target, get, set, end, duration, lerp));
        }

        static float Lerp(float a, float b, float k) { return a + (b - a) * k; }

        static Vector3 LerpVector3(Vector3 a, Vector3 b, float k) { return new Vector3(Lerp(a.x, b.x, k), Lerp(a.y, b.y, k), Lerp(a.z, b.z, k)); }

        // Turns the short way round, as a rotation tween does.
        static float Angle(float a, float b, float k) { return a + (((b - a) % 360 + 540) % 360 - 180) * k; }
    }
}
