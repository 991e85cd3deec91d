/// <summary>
/// Heavy minigun: slower, stronger shots, ranged. Fires as Gun does.
/// </summary>
public class BigGun : Gun {
    // Default values; the ones set on the prefab replace them.
    public BigGun() {
        damageBullet = 15f;
        range = 50f;
        fireRate = 4f;
    }
}
