/*
 * Moves one float from a start value to an end value over a set duration and shapes the progress
 * with an easing curve. Instances come from CREATE. The range is set by Init or by the
 * four-argument CREATE. The caller then calls Update each frame and reads the result with Get.
 * Update adds elapsed time to a clamped timer, turns it into a 0–1 fraction, reshapes that
 * fraction by the ease type, and maps it onto the range. IsCompleted turns true once the shaped
 * fraction reaches 1, and SetToEnd jumps straight to that state.
 */
using UnityEngine;

public class Interpolator
{

    // ----------------------------------------------------------------------------
    // ENUMS
    // ----------------------------------------------------------------------------
    public enum EaseType
    {
        Linear = 0,
        EaseIn = 1,
        EaseOut = 2,
        EaseInOut = 3,
        BounceIn = 4,
        BounceOut = 5
    }

    // ----------------------------------------------------------------------------
    // MEMBER VARS
    // ----------------------------------------------------------------------------

    private EaseType type;
    private float start;
    private float end;
    private float duration;
    private bool done;
    private float timer;
    private float value;
    /// <summary>
    /// Read on every Update, so changing it mid-run alters the curve from the next frame; Linear
    /// and both bounce types ignore it.
    /// </summary>
    public bool steeperCurves; // flag for steeper in/out curves

    // ----------------------------------------------------------------------------
    // CREATION
    // ----------------------------------------------------------------------------

    private Interpolator(EaseType type)
    {
        this.type = type;
    }

    private Interpolator(EaseType type, float start, float end, float duration)
    {
        this.type = type;
        Init(start, end, duration);
    }

    /// <summary>
    /// The one-argument form leaves start, end and duration at zero, so Init has to run before the
    /// first Update.
    /// </summary>
    public static Interpolator CREATE(EaseType type)
    {
        return new Interpolator(type);
    }

    public static Interpolator CREATE(EaseType type, float start, float end, float duration)
    {
        return new Interpolator(type, start, end, duration);
    }

    // ----------------------------------------------------------------------------
    // GETTERS
    // ----------------------------------------------------------------------------
    public float GetStart()
    {
        return start;
    }
    public float GetEnd() 
    { 
        return end; 
    }
    public float GetDuration() 
    { 
        return duration; 
    }

    // ----------------------------------------------------------------------------
    // DEFINITION
    // ----------------------------------------------------------------------------
    public void Init(float start, float end, float duration) 
    {
        this.start = start;
        this.end = end;
        this.duration = duration;
        this.done = false;
        this.timer = 0;
        // value is reset to 0 rather than to start, so Get returns 0 until the first Update.
        this.value = 0;
    }

    // ----------------------------------------------------------------------------
    // UPDATE LOOP
    // ----------------------------------------------------------------------------
    public float Get()
    {
        return value;
    }

    public bool IsCompleted()
    {
        return done;
    }

    public void SetToEnd() 
    {
        // With timer at duration, later Update calls keep the fraction at 1, so the value stays at
        // end.
        timer = duration;
        value = end;
        done = true;
    }

    public void Update()
    {
        Update(Time.deltaTime);
    }

    public void Update(float delta)
    {
        timer += delta;
        // Clamping keeps the timer within 0..duration, so a negative delta cannot go below zero
        // and time past the end is dropped.
        timer = Mathf.Clamp(timer, 0, duration);

        float normalized = Mathf.Clamp01(timer / duration);

        switch (type)
        {
            case EaseType.EaseIn: // smooth start
                // A quarter-sine curve that starts flat. At t = 0.5 it gives 1 − sin(π/4) ≈ 0.293,
                // and squaring for steeper curves gives ≈ 0.086.
                normalized = 1 - Mathf.Sin((1 - normalized) * (Mathf.PI / 2));
                if (steeperCurves)
                {
                    normalized = normalized * normalized;
                }
                break;

            case EaseType.EaseOut: // smooth end
                // At t = 0.5 this gives ≈ 0.707; the steeper variant squares the remaining
                // distance, giving 1 − 0.293² ≈ 0.914.
                normalized = Mathf.Sin(normalized * (Mathf.PI / 2));
                if (steeperCurves)
                {
                    normalized = 1 - normalized;
                    normalized = 1 - normalized * normalized;
                }
                break;

            case EaseType.EaseInOut: // smooth start and end
                // Subtracting one sine period flattens both ends while 0, 0.5 and 1 stay fixed; t
                // = 0.25 gives 0.25 − 1/(2π) ≈ 0.091.
                normalized -= Mathf.Sin(normalized * (2 * Mathf.PI)) / (2 * Mathf.PI);
                if (steeperCurves)
                {
                    // Maps to −1..1 and applies 1 − (1 − |x|)² to the distance from the middle,
                    // then maps back with the sign. This keeps 0.5 at 0.5 and steepens the curve
                    // around the middle.
                    normalized = normalized * 2 - 1;
                    float sign = Mathf.Sign(normalized);
                    normalized = 1 - Mathf.Abs(normalized);
                    normalized = 1 - normalized * normalized;
                    normalized = sign * normalized * 0.5f + 0.5f;
                }
                break;

            case EaseType.BounceIn: // bounce smooth at start
                normalized = BounceLogic(normalized);
                break;

            case EaseType.BounceOut: // bounce smooth at end
                // Point-reflects BounceLogic, so the rebounds that BounceIn shows near the end of
                // the run appear near the start here.
                normalized = 1 - BounceLogic(1 - normalized);
                break;

        }

        // Start 10, end 20 and a shaped fraction of 0.25 give 12.5; with end below start the value
        // counts down the same way.
        value = normalized * (end - start) + start;

        // Completion follows the shaped fraction, not the timer.
        if (normalized >= 1.0f)
            done = true;
    }

    private float BounceLogic(float val)
    {
        // Four parabolic pieces break at 4/11, 8/11 and 10/11. The later three are centred at
        // 6/11, 9/11 and 10.5/11, reach 1 at their edges, and dip to 0.75, 0.9375 and 0.984375.
        if (val < 0.363636f)
        {
            // 7.5625 = (11/4)^2, so this segment reaches exactly 1 at 4/11.
            val = 7.5625f * val * val;
        }
        else if (val < 0.727272f)
        {
            float shifted = val - 0.545454f;
            val = 7.5625f * shifted * shifted + 0.75f;
        }
        else if (val < 0.90909f)
        {
            float shifted = val - 0.818181f;
            val = 7.5625f * shifted * shifted + 0.9375f;
        }
        else
        {
            float shifted = val - 0.9545454f;
            // At val = 1 the shift is 0.5/11, so 0.015625 + 0.984375 gives 1.
            val = 7.5625f * shifted * shifted + 0.984375f;
        }
        return val;
    }
}
