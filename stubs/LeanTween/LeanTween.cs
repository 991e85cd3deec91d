// Stand-in for LeanTween, the tween library: a small working replacement written from the game's
// calls, not the library's code. Tweens run frame by frame from a kept updater object, which is
// created on first use (and again if it was destroyed).
using UnityEngine;

public enum LeanTweenType {
    easeInOutSine
}

public static class LeanTween {
    private static LeanTweenUpdater updater;

    /// <summary>
    /// Calls callOnUpdate each frame with a value going from 'from' to 'to' over 'time' seconds.
    /// </summary>
    public static LTDescr value(GameObject gameObject, System.Action<float> callOnUpdate, float from, float to, float time) {
        LTDescr tween = new LTDescr(gameObject, time);
        tween.onUpdate = callOnUpdate;
        tween.from = from;
        tween.to = to;
        return Add(tween);
    }

    /// <summary>
    /// Scales gameObject from its local scale at the tween's start to 'to' over 'time' seconds.
    /// </summary>
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) {
        LTDescr tween = new LTDescr(gameObject, time);
        tween.isScale = true;
        tween.toScale = to;
        return Add(tween);
    }

    private static LTDescr Add(LTDescr tween) {
        // Unity's fake null: a destroyed updater compares equal to null and is made anew.
        if (updater == null) {
            GameObject holder = new GameObject("~LeanTween");
            Object.DontDestroyOnLoad(holder);
            updater = holder.AddComponent<LeanTweenUpdater>();
        }
        updater.tweens.Add(tween);
        return tween;
    }
}
