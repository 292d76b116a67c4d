// Stand-in for the LeanTween library (not served by any registry): tweens a float or an object's
// height over scaled frame time, with linear or sine easing and once, repeat or ping-pong loops.
// As the library does, it drives its tweens from a hidden object of its own that survives loads.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType { notUsed, linear, easeInOutSine, once, clamp, pingPong }

public class LTDescr
{
    internal float from, to, time, delay, elapsed;
    internal LeanTweenType ease = LeanTweenType.linear, loop = LeanTweenType.once;
    internal GameObject target;
    internal Action<float> onUpdate;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setLoopType(LeanTweenType loopType) { loop = loopType; return this; }
    public LTDescr setDelay(float seconds) { delay = seconds; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }

    /// <summary>Advances by dt; false once a tween that plays once has ended.</summary>
    internal bool Advance(float dt)
    {
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f) return true;
            dt = -delay;
        }
        elapsed += dt;
        float ratio = time <= 0f ? 1f : elapsed / time;
        bool ended = loop != LeanTweenType.clamp && loop != LeanTweenType.pingPong && ratio >= 1f;
        if (loop == LeanTweenType.clamp) ratio %= 1f;
        if (loop == LeanTweenType.pingPong) ratio = 1f - Math.Abs(ratio % 2f - 1f);
        ratio = Math.Min(ratio, 1f);
        if (ease == LeanTweenType.easeInOutSine) ratio = (float)(1.0 - Math.Cos(Math.PI * ratio)) / 2f;
        float value = from + (to - from) * ratio;
        if (target)
        {
            var position = target.transform.position;
            target.transform.position = new Vector3(position.x, value, position.z);
        }
        onUpdate?.Invoke(value);
        return !ended;
    }
}

public class LeanTween : MonoBehaviour
{
    static LeanTween driver;
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(LTDescr tween)
    {
        if (driver == null)
        {
            tweens.Clear();
            driver = new GameObject("~LeanTween").AddComponent<LeanTween>();
            DontDestroyOnLoad(driver.gameObject);
        }
        tweens.Add(tween);
        return tween;
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time) =>
        Add(new LTDescr { target = gameObject, from = gameObject.transform.position.y, to = to, time = time });

    public static LTDescr value(float from, float to, float time) => Add(new LTDescr { from = from, to = to, time = time });

    public static LTDescr value(GameObject gameObject, float from, float to, float time) => value(from, to, time);

    void Update()
    {
        foreach (var tween in tweens.ToList())
            if (!tween.Advance(Time.deltaTime)) tweens.Remove(tween);
    }
}
