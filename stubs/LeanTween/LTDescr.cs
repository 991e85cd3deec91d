// Stand-in for LeanTween, the tween library: one running tween (small working replacement, not the
// library's code). setEase and setDelay return the tween so calls can be chained.
using UnityEngine;

public class LTDescr {
    internal GameObject gameObject;
    internal System.Action<float> onUpdate;
    internal float from, to;
    internal bool isScale;
    internal Vector3 fromScale, toScale;

    private float time;
    private float delay;
    private float passed;
    private bool started;
    private bool easeInOutSine;

    internal LTDescr(GameObject gameObject, float time) {
        this.gameObject = gameObject;
        this.time = time;
    }

    public LTDescr setEase(LeanTweenType ease) {
        easeInOutSine = ease == LeanTweenType.easeInOutSine;
        return this;
    }

    public LTDescr setDelay(float delay) {
        this.delay = delay;
        return this;
    }

    /// <summary>
    /// Advances the tween by deltaTime and applies it; true once it has finished, exactly at its
    /// end value.
    /// </summary>
    internal bool Step(float deltaTime) {
        if (delay > 0f) {
            delay -= deltaTime;
            if (delay > 0f) {
                return false;
            }
            // The part of the frame left after the delay counts towards the tween.
            deltaTime = -delay;
            delay = 0f;
        }
        if (!started) {
            started = true;
            if (isScale) {
                fromScale = gameObject.transform.localScale;
            }
        }
        passed += deltaTime;
        if (passed >= time) {
            if (isScale) {
                gameObject.transform.localScale = toScale;
            } else {
                onUpdate(to);
            }
            return true;
        }
        float t = passed / time;
        if (easeInOutSine) {
            t = (float)(1.0 - System.Math.Cos(System.Math.PI * t)) / 2f;
        }
        if (isScale) {
            gameObject.transform.localScale = fromScale + (toScale - fromScale) * t;
        } else {
            onUpdate(from + (to - from) * t);
        }
        return false;
    }
}
