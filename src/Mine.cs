using UnityEngine;

/// <summary>
/// The tnt slot: each shot drops a mine a few units behind the car, at most fireRate a second.
/// The mine knows its car and the damage it does, upgraded as a gun hit is.
/// </summary>
public class Mine : Gun {
    public GameObject mine;
    private float dropDistance = 4f;

    // Default values; the ones set on the prefab replace them.
    public Mine() {
        damageBullet = 100f;
        fireRate = 0.5f;
    }

    public override void ShotGun() {
        Transform car = _parent.transform;
        GameObject newMine = Instantiate(mine, car.position - car.forward * dropDistance, Quaternion.identity);
        newMine.GetComponent<MineObject>().car = _parent.gameObject;
        newMine.GetComponent<SpecialDamage>().specialDamage = UpgradedDamage;
    }
}
