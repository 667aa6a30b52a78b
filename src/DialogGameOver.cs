using UnityEngine;

public class DialogGameOver : Dialog
{
    public static string DialogName = "DialogGameOver";

    public override string Key()
    {
        return DialogName;
    }
}
