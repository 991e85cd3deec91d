using UnityEngine;

/// <summary>
/// Base of every weapon. While its owner shoots it fires fireRate times a second: the player while
/// the shot button is held (or with auto-shot), a bot while another car is in front of it within
/// range. A shot hits the nearest other car in front within range for
/// damageBullet * (owner damage / 10 + 1), the same upgrade rule InitiateCar uses.
/// </summary>
public class Gun : MonoBehaviour {
    public CarCharacteristics _parent;
    [HideInInspector]
    public bool isNitro;
    public float damageBullet = 10f;
    public float range = 50f;
    public float fireRate = 5f;//выстрелов в секунду

    protected bool isShooting;//владелец стреляет в этом кадре
    private float reload;
    private float frontAngle = 30f;//цель должна быть в этом угле от направления машины

    public virtual void Start() {
        _parent = GetComponentInParent<CarCharacteristics>();
    }

    public virtual void LateUpdate() {
        isShooting = IsOwnerShooting();
        reload -= Time.deltaTime;
        if (!isShooting) {
            // No stored-up shots while idle.
            if (reload < 0) {
                reload = 0;
            }
            return;
        }
        if (reload <= 0) {
            reload += 1f / fireRate;
            ShotGun();
        }
    }

    public virtual void ShotGun() {
        GameObject target = FindTarget(false);
        if (target != null) {
            HitCar(target);
        }
    }

    private bool IsOwnerShooting() {
        if (_parent == null || _parent.GetComponent<Health>().isDestroy) {
            return false;
        }
        if (!_parent.isBot) {
            return ShotBTN.isPress || Controls.autoshot;
        }
        return !_parent.dontShoot && FindTarget(false) != null;
    }

    /// <summary>
    /// The nearest other live car in front of the owner within range, or null.
    /// </summary>
    protected GameObject FindTarget(bool onlyVisible) {
        if (Main3D.Instance == null) {
            return null;
        }
        Transform owner = _parent.transform;
        GameObject nearest = null;
        float nearestDistance = range;
        foreach (GameObject car in Main3D.Instance.carsOnTrack) {
            if (car == null || car == _parent.gameObject || !car.activeInHierarchy) {
                continue;
            }
            if (car.GetComponent<Health>().isDestroy) {
                continue;
            }
            if (onlyVisible && !car.GetComponent<CarCharacteristics>().isVisible) {
                continue;
            }
            Vector3 toCar = car.transform.position - owner.position;
            float distance = toCar.magnitude;
            if (distance <= nearestDistance && Vector3.Angle(owner.forward, toCar) < frontAngle) {
                nearest = car;
                nearestDistance = distance;
            }
        }
        return nearest;
    }

    /// <summary>The damage of one hit with the owner's upgrade, the rule InitiateCar uses.</summary>
    protected float UpgradedDamage {
        get { return damageBullet * (_parent.damage / 10 + 1); }
    }

    protected void HitCar(GameObject car) {
        if (_parent.spark != null) {
            Instantiate(_parent.spark, car.transform.position, Quaternion.identity);
        }
        car.GetComponent<Health>().TakeDamage(UpgradedDamage);
    }
}
