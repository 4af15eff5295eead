// Stand-in for DOTween's Tween, Tweener, TweenCallback and the settings extensions the program chains
// (OnComplete, SetDelay). A tween takes its start value when its delay is over, eases with DOTween's
// default ease (OutQuad), is killed when done (autoKill) or when its target Object is destroyed.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, delay, position;
        internal TweenCallback onComplete;
        internal bool killed;

        internal abstract void Apply(float eased);

        /// <summary>Moves the tween on by dt seconds of its update time.</summary>
        internal void Advance(float dt)
        {
            if (!ReferenceEquals(target, null) && target == null) { killed = true; return; }
            position += dt;
            if (position < delay) return;
            float t = duration > 0 ? Math.Min(1f, (position - delay) / duration) : 1f;
            Apply(OutQuad(t));
            if (t < 1f) return;
            killed = true;
            onComplete?.Invoke();
        }

        static float OutQuad(float t) => -t * (t - 2f);
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> startup;
        Action<float> setter;

        /// <summary>startup reads the start value when the tween begins and gives the setter of an eased 0..1 value.</summary>
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            DOTweenComponent.Add(this);
        }

        internal override void Apply(float eased)
        {
            if (setter == null) setter = startup();
            setter(eased);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }
    }
}
