using UnityEngine;

/// <summary>
/// The player's settings and progress. Every read and write goes to PlayerPrefs, so nothing is
/// cached here.
/// </summary>
public class GamePreferences
{
    public static readonly GamePreferences Instance = new GamePreferences();

    /// <summary>
    /// Called with the new total after every SaveMoney.
    /// </summary>
    public System.Action<int, bool> coinAddListener;

    public bool IsMusicOn
    {
        get { return GetBool("music_on", true); }
        set { SetBool("music_on", value); }
    }

    public bool IsSoundOn
    {
        get { return GetBool("sound_on", true); }
        set { SetBool("sound_on", value); }
    }

    /// <summary>
    /// On until the tutorial has been hidden once. Stored under its earlier key, notification_on.
    /// </summary>
    public bool IsTutorialOn
    {
        get { return GetBool("notification_on", true); }
        set { SetBool("notification_on", value); }
    }

    public bool IsMoreGameClicked
    {
        get { return GetBool("more_game_clicked", false); }
        set { SetBool("more_game_clicked", value); }
    }

    /// <summary>
    /// The best score.
    /// </summary>
    public int Score
    {
        get { return PlayerPrefs.GetInt("score", 0); }
        set { PlayerPrefs.SetInt("score", value); }
    }

    public int GetMoney(MoneyType type)
    {
        return PlayerPrefs.GetInt("money_" + type, 0);
    }

    public void SaveMoney(MoneyType type, int delta)
    {
        int total = GetMoney(type) + delta;
        PlayerPrefs.SetInt("money_" + type, total);

        if (coinAddListener != null)
        {
            coinAddListener(total, true);
        }
    }

    bool GetBool(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
