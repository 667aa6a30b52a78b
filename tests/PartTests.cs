/*
 * Tests small parts on their own: the Interpolator's bounce curve and SetToEnd, RotateSelf's turn
 * about its axis, and HSBColorChange keeping ranges per instance.
 */
using UnityEngine;
using Xunit;

public class PartTests : SceneTest
{
    [Fact]
    public void BounceIsContinuousAtFourEleventhsAndEndsAtOne()
    {
        Interpolator bounce = Interpolator.CREATE(Interpolator.EaseType.BounceIn, 0, 1, 1);
        // The updates add up, so the second one steps from 0.3636 to 0.3637, across 4/11 ≈
        // 0.36364, where both sides must read 1.
        bounce.Update(0.3636f);
        Assert.Equal(1, bounce.Get(), 3);
        bounce.Update(0.0001f);
        Assert.Equal(1, bounce.Get(), 3);
        // A further full second runs past the one-second length and must end at exactly 1.
        bounce.Update(1);
        Assert.Equal(1, bounce.Get(), 5);
    }

    [Fact]
    public void SetToEndJumpsToEndAndCompletes()
    {
        Interpolator interpolator = Interpolator.CREATE(Interpolator.EaseType.Linear, 10, 20, 1);
        interpolator.SetToEnd();
        Assert.Equal(20, interpolator.Get());
        Assert.True(interpolator.IsCompleted());
    }

    [Fact]
    public void RotateSelfTurnsAboutItsDirection()
    {
        var go = new GameObject("Rotor");
        RotateSelf rotor = go.AddComponent<RotateSelf>();
        rotor.direction = new Vector3(1, 0, 0);
        rotor.speed = 90;
        Host.Frames(60);
        // Turning at speed 90 about x, after 60 frames the up axis is expected 90° from world up,
        // within 1°.
        Assert.Equal(90, Vector3.Angle(go.transform.up, Vector3.up), 1);
    }

    [Fact]
    public void EachColourAnimatorKeepsItsOwnRanges()
    {
        // Setting ranges on one instance must leave a second instance on its own defaults.
        new HSBColorChange { mini = 0, maxi = 100 }.Init();
        // Inside step 3 of the default 128..255 cycle, which lowers blue.
        var second = new HSBColorChange { color = new Color(128 / 255f, 1, 200 / 255f), changeSpeed = 60 };
        Host.Frame();
        second.Update();
        Assert.True(second.color.b < 200 / 255f);
    }
}
