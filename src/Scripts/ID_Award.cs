/// <summary>
/// Reward kinds: money, spell count, and several upgrade categories.
/// </summary>
public enum ID_Award
{
    Money,
    SpellCount,
    SpellUpgrade,
    WeaponUpgrade,
    WallUpgrade,
    HomeUpgrade,
    ShopUpgrade,
    FactoryUpgrade
}
