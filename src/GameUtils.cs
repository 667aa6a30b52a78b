using UnityEngine;

public class GameUtils
{
    /// <summary>
    /// Clamps value into min..max, then maps that range onto outMin..outMax.
    /// </summary>
    public static float ClampScale(float value, float min, float max, float outMin, float outMax)
    {
        value = Mathf.Clamp(value, min, max);
        return outMin + (value - min) / (max - min) * (outMax - outMin);
    }
}
