/// <summary>
/// Kind of a control layout (TypeControls.currentTypeControl).
/// </summary>
public enum typeControl
{
    joisticLeft,
    joisticRight,
    buttonsAutoShot,
    buttonsSimple,
    buttonAutogas,
    joysticStatic
}
