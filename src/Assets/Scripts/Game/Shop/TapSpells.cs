/*
 * Spell tab of the shop. It wraps the configured SpellUpgrades as generic upgrade items and reads
 * counts and grades from the player's save. It also extends the per-card update with the owned
 * spell count and a button that buys one more spell.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TapSpells : TapItems
{
    public SpellUpgrades[] spells;

    public override int countItems
    {
        get
        {
            return UserSaves.instance.CountSpellTypes;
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
        // Items is filled before the base initialisation runs, so it is ready for that setup.
        items = spells.Cast<ShopItemUpgrades>().ToArray();
        base.Init(_manager);
    }

    protected override void UpdateItemState(ShopWeaponItem item, ShopItemUpgrades data)
    {
        base.UpdateItemState(item, data);
        // An indexCurrentUpgrade of -1 marks a locked spell: the add button is hidden, isLocked is
        // set, and the count text shows only if some spells are already owned.
        item.buttonAdd.gameObject.SetActive(data.indexCurrentUpgrade != -1);
        var spell = data as SpellUpgrades;
        if (spell.countSpells > 0)
        {
            item.imageIcon.color = Color.white;
            item.imageBGIcon.color = Color.white;
        }
        item.isLocked = data.indexCurrentUpgrade == -1;
        item.textCountSpells.enabled = data.indexCurrentUpgrade != -1 || spell.countSpells > 0;
        item.SetCountItems(spell.countSpells);
        if (data.indexCurrentUpgrade != -1)
        {
            item.textPriceForAdd.text = spell.priceForAdd.price.ToString();
            // Cleared first because this method runs again after each purchase and would otherwise
            // stack handlers.
            item.buttonAdd.onClick.RemoveAllListeners();
            item.buttonAdd.onClick.AddListener(() =>
            {
                if (spell.priceForAdd.EnoughForPurchase)
                {
                    spell.priceForAdd.TakePaid();
                    UserSaves.instance.AddCountSpell(spell.type, 1);
                    UpdateItemState(item, data);
                }
                else
                {
                    // When the price cannot be paid, the shop switches to tab index 2 instead.
                    UIWindowShop.instance.SelectTab(2);
                    Debug.Log("not enough money for purchase");
                }
            });
        }
    }
    protected override bool ContinsInGradeShop(int indexGrade, int typeObject)
    {
        return manager.unlockedContentByGradeShop[indexGrade].ContainsSpell(typeObject);
    }
    protected override int GetContentGrade(int id)
    {
        return UserSaves.instance.GetSpellUpgrade((ID_Spell)id);
    }
}
