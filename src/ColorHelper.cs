/*
 * Sorts a Color into one of six ColorGroup values by checking which channels exceed 0.5, and
 * exposes palette colors read from the ColorManager singleton. PrimaryColor and the two alternate
 * properties build on that sorting: PrimaryColor maps a group to a built-in Unity color, and the
 * alternate properties pick between the two coin colors based on the player or enemy color's
 * group.
 */
using UnityEngine;

public static class ColorHelper {
    public static ColorGroup GetColorGroup(this Color color)
    {
        float r = color.r;
        float g = color.g;
        float b = color.b;
        // Channel pairs are tested before single channels, so a bright white such as (0.9, 0.9,
        // 0.9) lands in Yellow. The test is strict, so 0.5 itself counts as low, and any color
        // with no channel above 0.5, including black and dark grays, falls through to Blue.
        if (r > 0.5f && g > 0.5f)
            return ColorGroup.Yellow;
        if (r > 0.5f && b > 0.5f)
            return ColorGroup.Magenta;
        if (b > 0.5f && g > 0.5f)
            return ColorGroup.Turquoise;
        if (r > 0.5f)
            return ColorGroup.Red;
        if (g > 0.5f)
            return ColorGroup.Green;
        return ColorGroup.Blue;
    }

    public static Color PrimaryColor(this Color color) {
        switch (color.GetColorGroup())
        {
            case ColorGroup.Yellow:
                return Color.yellow;
            case ColorGroup.Magenta:
                return Color.magenta;
            case ColorGroup.Turquoise:
                return Color.cyan;
            case ColorGroup.Red:
                return Color.red;
            case ColorGroup.Green:
                return Color.green;
            default:
                return Color.blue;
        }
    }
    
    public static Color ForegroundColor {
        get { return ColorManager.Instance.foregroundColor; }
    }

    public static Color BackgroundColor
    {
        get { return ColorManager.Instance.backgroundColor; }
    }

    public static Color CoinColor
    {
        get { return ColorManager.Instance.coinColor; }
    }
    
    public static Color AlternateCoinColor {
        get { return ColorManager.Instance.alternateCoinColor; }
    }
    
    public static Color PlayerColor
    {
        get { return ColorManager.Instance.PlayerColor; }
    }

    public static Color EnemyColor {
        get { return ColorManager.Instance.enemyColor; }
    }

    public static Color AlternatePlayerColor
    {
        get
        {
            Color playerColor = ColorManager.Instance.PlayerColor;
            ColorGroup colorGroup = playerColor.GetColorGroup();
            // A yellow or magenta player color, e.g. (1, 0.8, 0.1), gets AlternateCoinColor; every
            // other group gets CoinColor.
            return colorGroup == ColorGroup.Yellow || colorGroup == ColorGroup.Magenta ? AlternateCoinColor : CoinColor;
        }
    }

    public static Color AlternateEnemyColor
    {
        get
        {
            Color enemyColor = ColorManager.Instance.enemyColor;
            ColorGroup colorGroup = enemyColor.GetColorGroup();
            return colorGroup == ColorGroup.Yellow || colorGroup == ColorGroup.Magenta ? AlternateCoinColor : CoinColor;
        }
    }
}
