/*
 * Tutorial step that waits until FireJar appears in the selected spells, with the shop's tabs,
 * close buttons, weapon buttons and spell-list scrolling disabled. Unlike the locked-spell step,
 * it leaves the spell slot buttons alone and does not re-enable the controls when it finishes.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class Task_Select_Spell : TutorialTaskBase {

    private ScrollRect scroll;
    private UIWindowShop shop;

    protected override void Start()
    {
        base.Start();
        UserSaves.instance.OnChangeSelectedSpells += OnChangeSelectedSpells;
        shop = UIWindowShop.instance;
        SetInteractibleAllControlls(false);
    }

    private void OnChangeSelectedSpells(ID_Spell[] spells)
    {
        // Any change of the selection arrives here; only an array containing FireJar ends the
        // task.
        if(spells.Any(a=>a == ID_Spell.FireJar))
        {
            UserSaves.instance.OnChangeSelectedSpells -= OnChangeSelectedSpells;
            CallBackAndDestroy();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Covers destruction before FireJar is selected; removing an already removed handler from
        // a C# event has no effect.
        UserSaves.instance.OnChangeSelectedSpells -= OnChangeSelectedSpells;
    }

    private void SetInteractibleAllControlls(bool active)
    {
        shop.weaponTap.toggleTap.interactable = active;
        shop.spellsTap.toggleTap.interactable = active;
        shop.moneyTap.toggleTap.interactable = active;
        shop.buttonClose.interactable = active;
        var weapons = shop.GetComponentsInChildren<ShopWeaponItem>();
        for(int i=0;i<weapons.Length;i++)
        {
            weapons[i].buttonBuy.interactable = active;
            weapons[i].buttonAdd.interactable = active;
        }
        scroll = shop.spellsTap.rootContent.GetComponentInParent<ScrollRect>();
        scroll.vertical = active;
        if (shop.alternativeButtonClose != null)
        {
            shop.alternativeButtonClose.interactable = active;
        }
    }
}
