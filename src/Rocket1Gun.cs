/// <summary>
/// Rocket launcher: one strong shot a second, ranged. Fires as Gun does.
/// </summary>
public class Rocket1Gun : Gun {
    // Default values; the ones set on the prefab replace them.
    public Rocket1Gun() {
        damageBullet = 60f;
        range = 60f;
        fireRate = 1f;
    }
}
