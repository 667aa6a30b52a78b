/*
 * Singleton that plays sounds by id; soundIds[i] is paired with audioSources[i].
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{

    public SoundIds[] soundIds;
    public AudioSource[] audioSources;

    public void PlaySound(SoundIds SOUND_ID)
    {
        if (!GamePreferences.Instance.IsSoundOn)
        {
            return;
        }

        if (audioSources == null || soundIds == null)
            return;

        // Each matching index plays, so a repeated id starts several sources; indexes past the end
        // of audioSources are skipped.
        for (int i = 0; i < soundIds.Length; i++)
        {
            if (soundIds[i] == SOUND_ID && i < audioSources.Length)
                audioSources[i].Play();
        }
    }
}
