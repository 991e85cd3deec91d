/// <summary>
/// Minigun: fast shots of small damage, ranged. Fires as Gun does.
/// </summary>
public class Minigun : Gun {
    // Default values; the ones set on the prefab replace them.
    public Minigun() {
        damageBullet = 5f;
        range = 50f;
        fireRate = 10f;
    }
}
