/*
 * Checks the base weapon slots through the chooser and slot panels. The tests cover buying into
 * slots, selling, moving, too few coins, and a slot that opens with the home grade. Base sets up a
 * base with coins and puts the listed weapons into slots. Slot, Element and Choose find a slot by
 * id, find a chooser entry by its icon name, and click it then run 1.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class WeaponSlotTests
{
    // tutorial steps done, coins, Gun2 unlocked, weapons in slots 0, 1...
    static void Base(int money, params ID_Weapon[] inSlots)
    {
        Game.Base(money, save =>
        {
            save.SetWeaponUpgrade(ID_Weapon.Gun2, 0);
            for (int i = 0; i < inSlots.Length; i++)
            {
                // The i-th listed weapon goes into the slot whose enum value is i.
                save.AddInstancedWeapon(inSlots[i], (ID_SlotWeapon)i);
            }
        });
    }

    static HomeWeaponSlot Slot(int i)
    {
        return HomeWeaponSlot.allSlots.First(s => s.id == (ID_SlotWeapon)i);
    }

    static SelectableWeaponElement Element(ID_Weapon id)
    {
        // Matches the icon sprite name to the weapon enum name; First throws when no chooser entry
        // matches.
        return UnityEngine.Object.FindObjectsOfType<SelectableWeaponElement>().First(e => e.icon.sprite.name == id.ToString());
    }

    static void Choose(ID_Weapon id)
    {
        Element(id).button.OnPointerClick(new PointerEventData());
        Engine.Run(1);
    }

    static Gun[] Guns()
    {
        return UnityEngine.Object.FindObjectsOfType<Gun>();
    }

    [Fact]
    public void TwoWeaponsBoughtIntoSlotsArePlacedAgainOnTheNextStart()
    {
        Base(2000);
        Assert.False(UIMetaGame.instance.buttonPlay.interactable);
        Host.Click("buttonSlot_0");
        Assert.False(UIMetaGame.instance.gameObject.activeSelf);
        // Opening an empty slot hides the base window and lists as many entries as GamePlayData
        // gives for slot 0.
        Assert.Equal(GamePlayData.SlotWeapons(0).Length, UnityEngine.Object.FindObjectsOfType<SelectableWeaponElement>().Length);
        Host.Click("buttonClose");
        Engine.Run(1);
        Assert.Null(Game.Find<UIChooseWeapon>());
        Assert.True(UIMetaGame.instance.gameObject.activeSelf);

        Host.Click("buttonSlot_0");
        Choose(ID_Weapon.Gun);
        Host.Click("buttonSlot_1");
        Choose(ID_Weapon.Gun2);
        // Both weapons together cost 800, since 2000 − 800 = 1200, and play unlocks once a weapon
        // is placed.
        Assert.Equal(1200, Game.Save.Money);
        Assert.Equal(2, Game.Save.CountInstancedWeapon);
        Assert.True(UIMetaGame.instance.buttonPlay.interactable);
        Assert.Equal(9, Slot(1).instancedWeapon.GetComponent<Gun>().DistanceAttack);

        Game.Restart("GamePlay");
        Assert.Equal(2, Guns().Length);
        // After the restart both guns are built again from the save, and slot 0's weapon stands on
        // its place.
        Assert.Equal(Slot(0).place.position, Slot(0).instancedWeapon.transform.position);
    }

    [Fact]
    public void SellingGivesBackSeventyPercent()
    {
        Base(1000, ID_Weapon.Gun2);
        Host.Click("buttonSlot_0");
        // The panel shows 350 as the sale price, and selling adds exactly that: 1000 + 350 = 1350.
        Assert.Equal("350", Game.Find<ActiveWeaponSlot>().textPrice.text);
        Host.Click("buttonSell");
        Engine.Run(1);
        Assert.Equal(1350, Game.Save.Money);
        Assert.Empty(Guns());
        Assert.Equal(0, Game.Save.CountInstancedWeapon);
        Assert.True(UIMetaGame.instance.gameObject.activeSelf);
        Assert.False(UIMetaGame.instance.buttonPlay.interactable);
    }

    [Fact]
    public void MovingTakesTheWeaponAndItsSaveEntryToAFreeSlot()
    {
        Base(1000, ID_Weapon.Gun);
        Host.Click("buttonSlot_0");
        Host.Click("buttonToolMove");
        // During a move the weapon's own slot refuses the click, and slot 1, being free, takes
        // both the gun and its save entry.
        Assert.False(Host.Click("buttonSlot_0"));
        Host.Click("buttonSlot_1");
        Engine.Run(1);
        Assert.Equal(Slot(1).place.position, Guns().Single().transform.position);
        Assert.Equal(ID_Weapon.Gun, Game.Save.GetInstancedWeaponForSlot(ID_SlotWeapon.Slot_1));
        Assert.False(Game.Save.IsSlotContainsInstancedWeapon(ID_SlotWeapon.Slot_0));
        Assert.True(UIMetaGame.instance.gameObject.activeSelf);
        Host.Click("buttonSlot_0");
        Assert.NotNull(Game.Find<UIChooseWeapon>());
    }

    [Fact]
    public void MoveWithNoFreeSlotJustCloses()
    {
        // Slots 0 and 1 are filled and slot 2 is still locked, so the move finds no free slot and
        // the panel closes with the weapon left in place.
        Base(1000, ID_Weapon.Gun, ID_Weapon.Gun2);
        Host.Click("buttonSlot_0");
        Host.Click("buttonToolMove");
        Engine.Run(1);
        Assert.Null(Game.Find<ActiveWeaponSlot>());
        Assert.True(UIMetaGame.instance.gameObject.activeSelf);
        Assert.Equal(Slot(0).place.position, Slot(0).instancedWeapon.transform.position);
    }

    [Fact]
    public void AWeaponTooDearOpensTheMoneyTab()
    {
        Base(400);
        Host.Click("buttonSlot_0");
        var dear = Element(ID_Weapon.Gun2);
        var locked = Element(ID_Weapon.SubmichineGun);
        Assert.Equal(Color.white, Element(ID_Weapon.Gun).icon.color);
        // At 400 coins Gun keeps a white icon, Gun2 is greyed with its disabled colour, and
        // SubmichineGun is locked with its price hidden.
        Assert.Equal(dear.colorDisabled, dear.icon.color);
        Assert.False(locked.button.interactable);
        Assert.True(locked.image_lock.enabled);
        Assert.False(locked.price.enabled);

        Choose(ID_Weapon.Gun2);
        Assert.True(Game.Find<UIWindowShop>().moneyTap.toggleTap.isOn);
        Assert.Equal(400, Game.Save.Money);
        Assert.Empty(Guns());
    }

    [Fact]
    public void ALockedSlotOpensWhenTheHomeReachesItsGrade()
    {
        Base(1000);
        // Slot 2 refuses the click until one home upgrade is bought; it then opens a chooser
        // listing slot 2's weapons.
        Assert.False(Host.Click("buttonSlot_2"));
        Game.Find<UIHome>().buttonUpgrade.OnPointerClick(new PointerEventData());
        Engine.Run(0.1f);
        Assert.True(Host.Click("buttonSlot_2"));
        Assert.Equal(GamePlayData.SlotWeapons(2).Length, UnityEngine.Object.FindObjectsOfType<SelectableWeaponElement>().Length);
    }
}
