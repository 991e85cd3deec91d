/// <summary>
/// Machine gun, ranged. Fires as Gun does.
/// </summary>
public class Machinegun : Gun {
    // Default values; the ones set on the prefab replace them.
    public Machinegun() {
        damageBullet = 8f;
        range = 45f;
        fireRate = 8f;
    }
}
