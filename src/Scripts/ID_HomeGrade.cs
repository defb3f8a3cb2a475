/// <summary>
/// Home grade identifiers; None is -1, so Grade_0 starts at 0.
/// </summary>
public enum ID_HomeGrade
{
    None = -1,
    Grade_0,
    Grade_1,
    Grade_2,
    Grade_3,
    Grade_4,
    Grade_5,
    Grade_6,
    Grade_7,
    Grade_8
}
