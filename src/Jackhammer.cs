/// <summary>
/// Jackhammer: hits only a car right in front (short range). Fires as Gun does.
/// </summary>
public class Jackhammer : Gun {
    // Default values; the ones set on the prefab replace them.
    public Jackhammer() {
        damageBullet = 30f;
        range = 6f;
        fireRate = 3f;
    }
}
