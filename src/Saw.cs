/// <summary>
/// Saw: hits only a car right in front (short range). Fires as Gun does.
/// </summary>
public class Saw : Gun {
    // Default values; the ones set on the prefab replace them.
    public Saw() {
        damageBullet = 20f;
        range = 6f;
        fireRate = 5f;
    }
}
