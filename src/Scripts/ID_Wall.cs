/// <summary>
/// Wall kinds: NoExist is -1, then Grade_0 to Grade_6 as 0 to 6, then ElectricFence as 7.
/// </summary>
public enum ID_Wall
{
    NoExist = -1,
    Grade_0,
    Grade_1,
    Grade_2,
    Grade_3,
    Grade_4,
    Grade_5,
    Grade_6,
    ElectricFence
}
