/// <summary>
/// Four travel item categories numbered implicitly 0 to 3, so 食物 is the default.
/// </summary>
public enum TravelItemType
{
    食物,
    衣饰,
    幸运物,
    花盒,
    
}
