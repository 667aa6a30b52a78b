
public enum MoneyType
{
    COIN
}
