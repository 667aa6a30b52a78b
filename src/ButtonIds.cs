/*
 * Maps a fixed list of button names to ids and back, where each id is the name's array index plus
 * 100.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonIds
{

    private const int BUTTON_INDEX_BASE = 100;
    private static string[] buttonNames = new string[] {
        "Button_Sound_Mute", "Button_Music_Mute", "Button_More_Game", "Button_Previous_Bottle", "Button_Next_Bottle",
        "Button_Retry", "Button_BuyLife", "Button_Get_Coins", "Button_Share", "Button_Rate"
    };


    private static Dictionary<string, int> buttonDict = new Dictionary<string,int>();
    private static bool init = false;
    public static int GetButtonId(string buttonName)
    {
        if (buttonName == null)
        {
            return -1;
        }

        // The dictionary is filled on the first non-null lookup, so "Button_Retry", at index 5,
        // maps to 105, and an unknown name gives -1.
        if (!init)
        {
            for (int i = 0; i < buttonNames.Length; i++)
            {
                buttonDict.Add(buttonNames[i], i + BUTTON_INDEX_BASE);
            }
            init = true;
        }
        int result = -1;
        if (!buttonDict.TryGetValue(buttonName, out result))
        {
            result = -1;
        }
        return result;

    }

    public static string GetButtonName(int buttonIndex)
    {
        // Removes the offset, so 105 becomes index 5, and any id outside 100 to 109 returns null.
        buttonIndex -= BUTTON_INDEX_BASE;
        if (buttonIndex < 0 || buttonIndex >= buttonNames.Length)
        {
            return null;
        }
        return buttonNames[buttonIndex];
    }

}
