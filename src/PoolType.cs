/// <summary>
/// Sixteen pool keys with implicit values 0 to 15, so reordering them changes stored numbers.
/// </summary>
public enum PoolType
{
    Guest_Dog,
    Guest_Beer,
    Guest_Mian,
    Guest_Tu,
    GetFx,
    moveTran,
    GetSeekFx,
    GetOtherFx,
    AddCoin,
    Main_beer,
    Main_tu,
    Main_mian,
    Main_dog,
    SaoDi,
    LeftDialogue,
    RightDialogue  
}
