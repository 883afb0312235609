// Stand-in for DOTween (DG.Tweening): the scale and anchor tweens that the scripts start, run by the
// engine stand-in's frames.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        Action m_actComplete;

        internal Tweener(UnityEngine.Object target, float duration, Action<float> step)
        {
            float fTime = 0;
            Engine.m_listTween.Add(dt =>
            {
                if (!target)
                {
                    return true;
                }
                fTime += dt;
                // Progress is linear here, while DOTween tweens ease with OutQuad unless told
                // otherwise.
                float t = duration > 0 ? Math.Min(1, fTime / duration) : 1;
                step(t);
                if (t >= 1 && m_actComplete != null)
                {
                    m_actComplete();
                }
                return t >= 1;
            });
        }

        public Tweener OnComplete(Action action)
        {
            m_actComplete = action;
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 v3Start = target.localScale;
            return new Tweener(target, duration, t =>
            {
                target.localScale = v3Start * (1 - t) + Vector3.one * (endValue * t);
            });
        }

        /// <summary>
        /// The shake fades out and ends on the starting scale.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength, int vibrato)
        {
            Vector3 v3Start = target.localScale;
            return new Tweener(target, duration, t =>
            {
                // A damped sine on all three axes, with none of the random direction that
                // DOTween's own shake applies.
                target.localScale = v3Start * (1 + strength * (1 - t) * (float)Math.Sin(t * vibrato * 2 * Math.PI));
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 v2Start = target.anchoredPosition;
            return new Tweener(target, duration, t =>
            {
                target.anchoredPosition = new Vector2(v2Start.x + (endValue.x - v2Start.x) * t, v2Start.y + (endValue.y - v2Start.y) * t);
            });
        }
    }
}
