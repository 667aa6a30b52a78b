
/// <summary>
/// Button ids, in the order of ButtonIds.buttonNames: each id is the name's index plus 100.
/// </summary>
public class ButtonId
{
    public const int Button_Sound_Mute = 100;
    public const int Button_Music_Mute = 101;
    public const int Button_More_Game = 102;
    public const int Button_Previous_Bottle = 103;
    public const int Button_Next_Bottle = 104;
    public const int Button_Retry = 105;
    public const int Button_BuyLife = 106;
    public const int Button_Get_Coins = 107;
    public const int Button_Share = 108;
    public const int Button_Rate = 109;
}
