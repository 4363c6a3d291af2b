// Stand-in for HOTween (Holoville.HOTween, a Unity tween engine): To(target, duration, parms) moves a Transform's
// "position" over the engine stand-in's frame loop and calls OnComplete at the end.
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    public static class TweenDelegate
    {
        public delegate void TweenCallback();

        public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
    }
}

namespace Holoville.HOTween
{
    public class TweenEvent
    {
        public object[] parms { get; internal set; }
    }

    public class TweenParms
    {
        internal readonly List<(string name, Vector3 value, bool relative)> props = new List<(string, Vector3, bool)>();
        internal TweenDelegate.TweenCallback onComplete;
        internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
        internal object[] completeParms;

        public TweenParms Prop(string p_propName, object p_endValOrBehaviour, bool p_isRelative)
        {
            // Every end value is cast to Vector3, so a value of any other type throws here.
            // HOTween takes any value type for any named field or property.
            props.Add((p_propName, (Vector3)p_endValOrBehaviour, p_isRelative));
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallback p_function)
        {
            onComplete = p_function;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
        {
            onCompleteWParms = p_function;
            completeParms = p_funcParms;
            return this;
        }
    }

    public class Tweener
    {
        internal Transform target;
        internal TweenParms parms;
        internal float duration;
        internal float elapsed;
        internal Vector3 from;
        internal Vector3 to;
    }

    public static class HOTween
    {
        static readonly List<Tweener> running = new List<Tweener>();
        static bool ticking;

        public static void Init(bool p_permanentInstance, bool p_renameInstanceToCountTweens, bool p_allowOverloading)
        {
            if (ticking)
                return;
            ticking = true;
            EngineLoop.updated += Tick;
        }

        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            Init(true, true, true);
            // Only a Transform target works, because any other object fails this cast. HOTween
            // tweens fields and properties of any object, while here only a prop named "position"
            // is ever applied.
            var target = (Transform)p_target;
            var tween = new Tweener { target = target, parms = p_parms, duration = p_duration, from = target.position, to = target.position };
            foreach (var prop in p_parms.props.Where(p => p.name == "position"))
                tween.to = prop.relative ? tween.from + prop.value : prop.value;
            running.Add(tween);
            return tween;
        }

        static void Tick()
        {
            foreach (var tween in running.ToList())
            {
                if (tween.target == null)
                {
                    running.Remove(tween);
                    continue;
                }
                tween.elapsed += Time.deltaTime;
                var t = tween.duration <= 0 ? 1f : System.Math.Min(1f, tween.elapsed / tween.duration);
                // The position moves at an even pace, since no ease is applied. HOTween itself
                // eases a tween by its default ease type unless told otherwise.
                tween.target.position = Vector3.LerpUnclamped(tween.from, tween.to, t);
                if (t < 1f)
                    continue;
                running.Remove(tween);
                tween.parms.onComplete?.Invoke();
                tween.parms.onCompleteWParms?.Invoke(new TweenEvent { parms = tween.parms.completeParms });
            }
        }
    }
}
