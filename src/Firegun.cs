using UnityEngine;

/// <summary>
/// Flamethrower: while the owner shoots, its FireCollider is switched on and burns the cars in it
/// (Characteristics.fireDamage each frame); it is switched off on release. fireDamage is the value
/// shown for the weapon.
/// </summary>
public class Firegun : Gun {
    public float fireDamage = 0.5f;
    public GameObject fireCollider;

    // Default values; the ones set on the prefab replace them. A bot flames a car this close.
    public Firegun() {
        damageBullet = 0f;
        range = 10f;
    }

    public override void Start() {
        base.Start();
        fireCollider.GetComponent<FireCollider>().car = _parent.gameObject;
    }

    public override void LateUpdate() {
        base.LateUpdate();
        if (isShooting) {
            fireCollider.GetComponent<FireCollider>().EnableCollider();
        } else {
            fireCollider.GetComponent<FireCollider>().DisableCollider();
        }
    }

    /// <summary>
    /// The flame does its damage through the FireCollider, not by shots.
    /// </summary>
    public override void ShotGun() {
    }
}
