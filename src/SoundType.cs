/// <summary>
/// Eight sound keys, numbered implicitly from 0; reordering them shifts the later values.
/// </summary>
public enum SoundType
{
    Spring,
    Summer,
    Autumn,
    winter,
    GetMoney,
    FengLing,
    Button,
    NewTip
}
