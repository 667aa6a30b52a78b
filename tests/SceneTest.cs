using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Gives each test an empty scene and empty PlayerPrefs in a temporary folder.</summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected SceneTest()
    {
        Host.Clear();
        Host.SetDataPath(dataPath);
        Host.SetPlatform(RuntimePlatform.Android);
        AdHelper.isVideoAvailable = false;
    }

    protected static bool Played(SoundIds id)
    {
        return GameObject.Find(id.ToString()).GetComponent<AudioSource>().isPlaying;
    }

    public void Dispose()
    {
        Host.Clear();
        if (Directory.Exists(dataPath))
            Directory.Delete(dataPath, true);
    }
}
