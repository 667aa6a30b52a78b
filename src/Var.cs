
/// <summary>
/// Tuning values, set by GlobalDefine.init and adjusted by GameScene.
/// </summary>
public class Var
{
    public static bool FIXED_HEIGHT;
    public static float VY_MAX;
    public static float XX_ADJUST;
    public static float YY_ADJUST;
    public static float GRAVITY;
}
