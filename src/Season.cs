/// <summary>
/// Four season values, numbered implicitly 0 to 3 in the listed order.
/// </summary>
public enum Season
{
    春,
    夏,
    秋,
    冬
}
