/// <summary>
/// Kind of coin that AddCoin animates: money or XP.
/// </summary>
public enum CoinType
{
Money = 0,
XP = 1
}
