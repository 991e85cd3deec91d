/// <summary>
/// Saved control choice: the value is also the index into Controls.controlsList.
/// </summary>
public enum typeControlEnum
{
    Joistic = 0,
    Buttons = 1
}
