/// <summary>
/// Three reward kinds with implicit values: Coin is 0, SpCoin is 1 and Gold is 2.
/// </summary>
public enum RewardType
{
    Coin,
    SpCoin,
    Gold
}
