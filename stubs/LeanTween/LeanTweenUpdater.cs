// Stand-in for LeanTween, the tween library: the hidden kept object that runs the tweens each
// frame (small working replacement, not the library's code).
using System.Collections.Generic;
using UnityEngine;

public class LeanTweenUpdater : MonoBehaviour {
    internal List<LTDescr> tweens = new List<LTDescr>();

    void Update() {
        foreach (LTDescr tween in tweens.ToArray()) {
            // A tween whose object was destroyed is dropped without another call.
            if (tween.gameObject == null || tween.Step(Time.deltaTime)) {
                tweens.Remove(tween);
            }
        }
    }
}
