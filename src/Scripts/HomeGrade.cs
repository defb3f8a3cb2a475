using UnityEngine;
/// <summary>
/// класс определяющий расположение дома, его цену, начальную прочность
/// </summary>
[System.Serializable]
public struct HomeGrade
{
    public Transform place;
    public PriceInCoins price;
    public ID_HomeGrade id;
    public float hp;
    public float damage;
}
