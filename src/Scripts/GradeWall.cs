using UnityEngine;

/// <summary>
/// Класс содержащий информацию о стене для каждого апргрейда: жизни, дамаг наносимый по владельцу, стоимость апргрейда
/// </summary>
[System.Serializable]
public struct GradeWall
{
    [Tooltip("Цена Прокачки")]
    public PriceInCoins price;
    [Tooltip("Прочность")]
    public float hp;
    [Tooltip("Урон наносимый атакующему")]
    public float damage;
}
