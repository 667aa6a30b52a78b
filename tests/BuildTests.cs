/*
 * Checks that ButtonIds maps every ButtonId field name to its value and back, and that
 * SoundManager starts all sources matching an id only while GamePreferences has sound on.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BuildTests : SceneTest
{
    [Fact]
    public void ButtonIdsMapsEveryButtonIdNameBothWays()
    {
        // GetValue(null) reads each field as a static, so every public ButtonId field must be a
        // static int for this loop to pass.
        foreach (FieldInfo field in typeof(ButtonId).GetFields())
        {
            int id = (int)field.GetValue(null);
            Assert.Equal(id, ButtonIds.GetButtonId(field.Name));
            Assert.Equal(field.Name, ButtonIds.GetButtonName(id));
        }
        Assert.Equal(-1, ButtonIds.GetButtonId("Button_Unknown"));
        Assert.Equal(-1, ButtonIds.GetButtonId(null));
        Assert.Null(ButtonIds.GetButtonName(99));
        Assert.Null(ButtonIds.GetButtonName(110));
    }

    [Fact]
    public void SoundManagerPlaysEveryMatchingSourceAndNoneWhileSoundIsOff()
    {
        var go = new GameObject("SoundManager");
        // The object stays inactive while the component and its arrays are set, so SoundManager's
        // Awake runs only on reactivation, with ids and sources in place.
        go.SetActive(false);
        SoundManager manager = go.AddComponent<SoundManager>();
        manager.soundIds = new[] { SoundIds.SOUND_GO, SoundIds.SOUND_FAIL, SoundIds.SOUND_GO };
        manager.audioSources = manager.soundIds.Select(id => new GameObject(id.ToString()).AddComponent<AudioSource>()).ToArray();
        go.SetActive(true);

        GamePreferences.Instance.IsSoundOn = false;
        SoundManager.Instance.PlaySound(SoundIds.SOUND_GO);
        Assert.All(manager.audioSources, source => Assert.False(source.isPlaying));

        GamePreferences.Instance.IsSoundOn = true;
        SoundManager.Instance.PlaySound(SoundIds.SOUND_GO);
        // SOUND_GO is listed twice, so both of its sources play and only the SOUND_FAIL source
        // stays silent.
        Assert.Equal(new[] { true, false, true }, manager.audioSources.Select(source => source.isPlaying));
    }
}
