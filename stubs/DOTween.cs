// Stand-in for DOTween (DG.Tweening): DOTween.To moves a value to its end over the duration in
// the engine's simulated time.
using UnityEngine;

namespace DG.Tweening.Plugins { class PluginsNamespace { } }

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class Tween { public bool IsComplete; }
    public class Tweener : Tween { }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            var t = new Tweener();
            float start = getter(), begin = Time.time;
            Host.AddTicker(() =>
            {
                float k = duration <= 0 ? 1 : Mathf.Clamp01((Time.time - begin) / duration);
                setter(start + (endValue - start) * k);
                t.IsComplete = k >= 1;
                return !t.IsComplete;
            });
            return t;
        }
    }
}
