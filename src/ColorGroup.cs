/// <summary>
/// Names six color groups, with values from Yellow at 0 to Blue at 5.
/// </summary>
public enum ColorGroup
{
    Yellow,
    Magenta,
    Turquoise,
    Red,
    Green,
    Blue
}
