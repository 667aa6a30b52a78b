/*
 * Cycles a colour around the hue circle by moving one RGB channel at a time between mini and maxi,
 * for a caller to run each frame. colorType and colorChange give the six steps, each with its
 * channel and direction: blue up, red down, green up, blue down, red up and green down, which runs
 * from red through magenta, blue, cyan, green and yellow back to red. The range tables hold each
 * channel's allowed span per step (rows r, g, b), and Init uses them to find the step matching the
 * snapped starting colour.
 */
using System;
using UnityEngine;

[System.Serializable]
public class HSBColorChange
{
    private static readonly int[] colorType = {2, 0, 1, 2, 0, 1};
    private static readonly int[] colorChange = {1, -1, 1, -1, 1, -1};
    private int[,] colorRangeMin = {
        {255, 128, 128, 128, 128, 255},
        {128, 128, 128, 255, 255, 128},
        {128, 255, 255, 128, 128, 128},};

    private int[,] colorRangeMax = {
        {255, 255, 128, 128, 255, 255},
        {128, 128, 255, 255, 255, 255},
        {255, 255, 255, 255, 128, 128},};

    public Color color = new Color();
    public int mini = 128;
    public int maxi = 255;
    public float changeSpeed;

    private int arrayIndex;

    private bool initialized = false;

    private float[] rgb = new float[3];

    public void Init()
    {
        initialized = true;

        rgb[0] = (int) (color.r * 255f);
        rgb[1] = (int) (color.g * 255f);
        rgb[2] = (int) (color.b * 255f);

        // The smallest channel, and any channel equal to it, snaps to mini: (255, 60, 60) becomes
        // (255, 128, 128), which matches step 0.
        if (rgb[0] <= rgb[1] && rgb[0] <= rgb[2])
        {
            if (rgb[0] == rgb[1])
                rgb[1] = mini;

            if (rgb[0] == rgb[2])
                rgb[2] = mini;

            rgb[0] = mini;
        }
        else if (rgb[1] <= rgb[0] && rgb[1] <= rgb[2])
        {
            if (rgb[1] == rgb[0])
                rgb[0] = mini;

            if (rgb[1] == rgb[2])
                rgb[2] = mini;

            rgb[1] = mini;
        }
        else if (rgb[2] <= rgb[0] && rgb[2] <= rgb[1])
        {
            if (rgb[2] == rgb[0])
                rgb[0] = mini;

            if (rgb[2] == rgb[1])
                rgb[1] = mini;

            rgb[2] = mini;
        }

        // Init Array

        for (int i = 0; i < rgb.Length; i++)
        {
            for (int j = 0; j < colorType.Length; j++)
            {
                // Replaces the placeholder 128 and 255 with this instance's mini and maxi.
                if (colorRangeMin[i, j] == 128) 
                    colorRangeMin[i, j] = mini;
                else if (colorRangeMin[i, j] == 255) 
                    colorRangeMin[i, j] = maxi;

                if (colorRangeMax[i, j] == 128) 
                    colorRangeMax[i, j] = mini;
                else if (colorRangeMax[i, j] == 255) 
                    colorRangeMax[i, j] = maxi;
            }
        }

        // Find Start

        arrayIndex = 0;
        // If no step matches, the cycle starts at step 0.
        for (int i = 0; i < colorType.Length; i++)
        {
            if (rgb[0] <= colorRangeMax[0, i] && rgb[0] >= colorRangeMin[0, i] &&
                rgb[1] <= colorRangeMax[1, i] && rgb[1] >= colorRangeMin[1, i] &&
                rgb[2] <= colorRangeMax[2, i] && rgb[2] >= colorRangeMin[2, i])
            {
                arrayIndex = i;
                break;
            }
        }
    }

    /// <summary>
    /// Moves the active channel by changeSpeed per second, for example +32 at speed 64 over 0.5 s.
    /// On reaching its bound it is clamped and the next step begins, wrapping after the sixth.
    /// </summary>
    public void Update()
    {
        if (!initialized)
            Init();

        // change color
        rgb[colorType[arrayIndex]] += colorChange[arrayIndex] * changeSpeed * Time.deltaTime;

        // boundary
        if (colorChange[arrayIndex] < 0 && rgb[colorType[arrayIndex]] <= mini)
        {
            rgb[colorType[arrayIndex]] = mini;
            arrayIndex++;
            arrayIndex %= colorType.Length;
        }
        else if (colorChange[arrayIndex] > 0 && rgb[colorType[arrayIndex]] >= maxi)
        {
            rgb[colorType[arrayIndex]] = maxi;
            arrayIndex++;
            arrayIndex %= colorType.Length;
        }

        color.r = rgb[0] / 255f;
        color.g = rgb[1] / 255f;
        color.b = rgb[2] / 255f;
    }
}
