/*
 * Tests the shop window through clicks and drags on the base. They check that upgrade prices are
 * taken grade by grade and that the top grade blocks the button. They cover unlocking a spell,
 * buying charges, dragging spells between slots, and buying a locked slot. When coins are short,
 * the money tab opens and nothing is taken. Shop builds each base, opens the window and optionally
 * switches tab, and Nth picks the n-th text with a given object name.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    // База с пройденным обучением и монетами, затем магазин на нужной вкладке
    static UIWindowShop Shop(int money, string tab, Action<UserSaves> more = null)
    {
        Game.Base(money, more);
        Assert.True(Host.Click("buttonShop"));
        if (tab != null)
        {
            Assert.True(Host.Click(tab));
        }
        // Returns the static instance, so after the window closes the same reference compares
        // equal to null, as the first test relies on.
        return UIWindowShop.instance;
    }

    static Text Nth(string name, int n)
    {
        // n counts from 1; ElementAt throws when fewer than n texts carry the name.
        return UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.gameObject.name == name).ElementAt(n - 1);
    }

    [Fact]
    public void UpgradingAWeaponTwiceTakesEachGradesPriceAndClosingReturnsToTheBase()
    {
        bool closed = false;
        Action onClose = () => closed = true;
        var shop = Shop(3000, null);
        Assert.Equal(0, Game.Save.GetWeaponUpgrade(ID_Weapon.Gun2));
        Assert.Equal("400", Nth("priceButtonBuy", 1).text);

        // The first grade costs 400 and the second 600, so 3000 − 400 − 600 leaves the 2000
        // checked below.
        Assert.True(Host.Click("buttonBuy"));
        Assert.Equal("600", Nth("priceButtonBuy", 1).text);
        Assert.True(Host.Click("buttonBuy"));
        Assert.Equal(2, Game.Save.GetWeaponUpgrade(ID_Weapon.Gun));
        Assert.Equal(2000, Game.Save.Money);

        // The handler is attached only around the close and removed in finally, so a failing click
        // cannot leave it on the static event for later tests.
        UIWindowShop.OnCloseShop += onClose;
        try
        {
            Assert.True(Host.Click("buttonClose"));
            Engine.Run(1);
        }
        finally
        {
            UIWindowShop.OnCloseShop -= onClose;
        }
        Assert.True(closed);
        Assert.True(shop == null);
        Assert.Contains("button buttonPlay", Host.Show());
    }

    [Fact]
    public void TheLastUpgradeShowsMaxAndCanNotBePressed()
    {
        // Starts two grades below the count, so one purchase reaches the last grade,
        // countWeaponGrades − 1.
        Shop(3000, null, save => save.SetWeaponUpgrade(ID_Weapon.Gun, GameConfig.countWeaponGrades - 2));
        Assert.True(Host.Click("buttonBuy"));
        var gun = UnityEngine.Object.FindObjectsOfType<ShopWeaponItem>().First(i => i.indexTypeItem == (int)ID_Weapon.Gun);
        Assert.Equal(LocalizationFacade.GetTextById("Max"), gun.textOnButtonBuy.text);
        Assert.False(gun.buttonBuy.interactable);
        // The second press changes nothing: the grade stays at the last one and the coins stay at
        // 3000 − 1200 = 1800.
        Assert.True(Host.Click("buttonBuy"));
        Assert.Equal(GameConfig.countWeaponGrades - 1, Game.Save.GetWeaponUpgrade(ID_Weapon.Gun));
        Assert.Equal(1800, Game.Save.Money);
    }

    [Fact]
    public void UnlockingASpellNotYetOfferedAndBuyingTwoCharges()
    {
        Shop(1200, "toggleSpells");
        var needs = Nth("textDescriptionForUnlock", 3);
        Assert.True(needs.enabled);
        // The third spell item shows the shop-grade requirement, one above the grade GamePlayData
        // gives for Mine, and a buy price of 700.
        Assert.Equal(string.Format(LocalizationFacade.GetTextById("NeedUpgradeShop"), GamePlayData.ShopGradeOf(ID_Spell.Mine) + 1), needs.text);
        Assert.Equal("700", Nth("priceButtonBuy", 3).text);

        Assert.True(Host.Click("buttonBuy", 3));
        // Buying moves Mine from −1 to grade 0 for 700, and each of the two charges then costs 50:
        // 1200 − 700 − 100 = 400.
        Assert.Equal(0, Game.Save.GetSpellUpgrade(ID_Spell.Mine));
        Assert.True(Host.Click("buttonAdd", 3));
        Assert.True(Host.Click("buttonAdd", 3));
        Assert.Equal(2, Game.Save.GetCountSpells(ID_Spell.Mine));
        Assert.Equal("2", Nth("textCountSpells", 3).text);
        Assert.Equal(400, Game.Save.Money);
    }

    [Fact]
    public void DraggingSpellsIntoSlotsSelectsReplacesAndMovesThem()
    {
        var shop = Shop(0, "toggleSpells", save => save.AddCountSpell(ID_Spell.Battery, 1));
        var slots = shop.slots.slots;
        Assert.Equal(ID_Spell.TNT, slots[0].type);

        // Item 2 dropped on slot 1 fills it with FireJar and selects FireJar in the save, while
        // slot 0 keeps the default TNT.
        Assert.True(Host.Drag("ShopSpellItem(Clone)", "SpellSlot_1", 2));
        Assert.Equal(SpellSlot.SpellSlotState.Filled, slots[1].State);
        Assert.Equal(ID_Spell.FireJar, slots[1].type);
        Assert.True(Game.Save.IsSpellSelected(ID_Spell.FireJar));

        // TNT moves from slot 0 onto slot 1, FireJar leaves the battle
        Assert.True(Host.Drag("ShopSpellItem(Clone)", "SpellSlot_1", 1));
        Assert.Equal(SpellSlot.SpellSlotState.Empty, slots[0].State);
        Assert.Equal(ID_Spell.TNT, slots[1].type);
        Assert.False(Game.Save.IsSpellSelected(ID_Spell.FireJar));
        Assert.Equal(1, Game.Save.CountSelectedSpells);

        // locked without charges: no; locked with a charge: yes
        Assert.True(Host.Drag("ShopSpellItem(Clone)", "SpellSlot_0", 3));
        Assert.Equal(SpellSlot.SpellSlotState.Empty, slots[0].State);
        Assert.True(Host.Drag("ShopSpellItem(Clone)", "SpellSlot_0", 4));
        Assert.Equal(ID_Spell.Battery, slots[0].type);
        Assert.True(Game.Save.IsSpellSelected(ID_Spell.Battery));
    }

    [Fact]
    public void OpeningTheLockedSlotAsksItsPriceAndLocksTheNext()
    {
        var shop = Shop(1000, "toggleSpells");
        var slots = shop.slots.slots;
        // The fourth slot object stays hidden until the third slot is bought.
        Assert.False(slots[3].gameObject.activeSelf);
        Assert.True(Host.Click("button", 3));
        // The confirm window asks 700, so 1000 − 700 leaves 300, and the slot count rises from 2
        // to 3.
        Assert.Equal("700", Game.Find<UIWindowConfirm>().textInButton.text);
        Assert.True(Host.Click("buttonYes"));
        Engine.Run(1);
        Assert.Equal(3, Game.Save.CountSpellsSlots);
        Assert.Equal(300, Game.Save.Money);
        Assert.Equal(SpellSlot.SpellSlotState.Empty, slots[2].State);
        Assert.Equal(SpellSlot.SpellSlotState.Locked, slots[3].State);
        Assert.True(slots[3].gameObject.activeSelf);
    }

    [Fact]
    public void TooFewCoinsSelectsTheMoneyTabAndTakesNothing()
    {
        var shop = Shop(40, null);
        var money = shop.moneyTap.toggleTap;
        Assert.True(Host.Click("buttonBuy"));
        Assert.True(money.isOn);

        // спеллы: открыть не предложенное, купить заряд, открыть слот
        foreach (var press in new Func<bool>[]
        {
            () => Host.Click("buttonBuy", 3),
            () => Host.Click("buttonAdd"),
            () => Host.Click("button", 3) && Host.Click("buttonYes")
        })
        {
            // Each round waits a second and reselects the spells tab, because the previous press
            // switched to the money tab.
            Engine.Run(1);
            Assert.True(Host.Click("toggleSpells"));
            Assert.True(press());
            Assert.True(money.isOn);
        }
        // None of the presses took coins: Mine stays at −1, TNT keeps 0 charges and the slot count
        // stays 2.
        Assert.Equal(40, Game.Save.Money);
        Assert.Equal(-1, Game.Save.GetSpellUpgrade(ID_Spell.Mine));
        Assert.Equal(0, Game.Save.GetCountSpells(ID_Spell.TNT));
        Assert.Equal(2, Game.Save.CountSpellsSlots);
    }
}
