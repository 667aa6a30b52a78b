
public class DialogId
{
    public const int DialogGameOver = 1;
}
