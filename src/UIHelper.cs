/*
 * A height-to-width ratio above 2 counts as tall; 1080 by 1920 gives 1.78.
 */
using UnityEngine;

public static class UIHelper
{
    public static bool TallScreen
    {
        get { return (float)Screen.height / Screen.width > 2f; }
    }
}
