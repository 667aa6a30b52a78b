using UnityEngine;

public class GlobalDefine
{
    private static bool initialized = false;

    /// <summary>
    /// Sets the tuning values the first time only, so adjustments made after the first call stay.
    /// </summary>
    public static void init()
    {
        if (initialized)
        {
            return;
        }
        initialized = true;

        Var.FIXED_HEIGHT = true;
        Var.VY_MAX = 27.7f;
        Var.XX_ADJUST = 600;
        Var.YY_ADJUST = 1500;
        Var.GRAVITY = -60f;
    }

    /// <summary>
    /// Screens under 800 pixels on the long side.
    /// </summary>
    public static bool IsSmallPhone()
    {
        return Mathf.Max(Screen.width, Screen.height) < 800;
    }
}
