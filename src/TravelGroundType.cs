/// <summary>
/// Travel grounds take explicit values 1 to 4, and 无 is 0, the default of an unset field.
/// </summary>
[System.Serializable]
public enum TravelGroundType
{
    无 = 0,
    照影镇 = 1,
    寒鹜镇 = 2,
    痕波镇 = 3,
    雁歌镇 = 4
    
}
