using UnityEngine;

/// <summary>
/// Self-guided rocket. On the player's car it takes the nearest visible enemy in front as
/// SingleTarget each frame, counts timer up while it keeps the same one, shows the aim on it, and
/// hits that target when fired.
/// </summary>
public class SelfGuidedWeapon : Gun {
    public GameObject SingleTarget;
    public float timer;

    // Default values; the ones set on the prefab replace them.
    public SelfGuidedWeapon() {
        damageBullet = 80f;
        range = 60f;
        fireRate = 1f;
    }

    public override void LateUpdate() {
        if (_parent != null && !_parent.isBot) {
            GameObject target = FindTarget(true);
            if (target == null) {
                if (SingleTarget != null) {
                    ResetAIM();
                }
                timer = 0;
            } else {
                if (target == SingleTarget) {
                    timer += Time.deltaTime;
                } else {
                    SingleTarget = target;
                    timer = 0;
                }
                if (AIMPosition.Instance != null) {
                    AIMPosition.Instance.ShowAIM();
                }
            }
        }
        base.LateUpdate();
    }

    public override void ShotGun() {
        if (SingleTarget != null) {
            HitCar(SingleTarget);
        }
    }

    public void ResetAIM() {
        SingleTarget = null;
        if (AIMPosition.Instance != null) {
            AIMPosition.Instance.HideAIM();
        }
    }
}
