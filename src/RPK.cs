/// <summary>
/// RPK light machine gun, ranged. Fires as Gun does.
/// </summary>
public class RPK : Gun {
    // Default values; the ones set on the prefab replace them.
    public RPK() {
        damageBullet = 10f;
        range = 55f;
        fireRate = 6f;
    }
}
