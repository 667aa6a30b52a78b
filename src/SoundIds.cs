
public enum SoundIds
{
    SOUND_BUTTON,
    SOUND_GO,
    SOUND_SCORE,
    SOUND_SCOREX,
    SOUND_BOARD3,
    SOUND_FAIL
}
