/*
 * Weapon tab of the shop. It exposes the configured WeaponUpgrades as generic upgrade items and
 * answers the base tab's questions about counts, unlocking by shop grade and current grade from
 * the player's save.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TapWeapon : TapItems
{
    public WeaponUpgrades[] weapons;

    public override int countItems
    {
        get
        {
            return UserSaves.instance.CountWeaponTypes;
        }
    }

    ShopItemUpgrades[] items;

    public override ShopItemUpgrades[] Items
    {
        get
        {
            return items;
        }
    }

    public override void Init(UIWindowShop _manager)
    {
        items = weapons.Cast<ShopItemUpgrades>().ToArray();
        base.Init(_manager);
    }
    protected override bool ContinsInGradeShop(int indexGrade, int typeObject)
    {
        return manager.unlockedContentByGradeShop[indexGrade].ContainsWeapon(typeObject);
    }
    protected override int GetContentGrade(int id)
    {
        // id is cast to ID_Weapon to read the saved value.
        return UserSaves.instance.GetWeaponUpgrade((ID_Weapon)id);
    }
}
