/*
 * Tutorial step that locks the shop, including its spell slot buttons, until expectedSpell (Spikes
 * by default) is among the selected spells. UIWindowShop.instance must be set when Start runs.
 * When the selection event reports the spell, the handler unsubscribes, unlocks every control it
 * disabled and finishes the task.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class Task_SelectLocked_Spell : TutorialTaskBase {
    public ID_Spell expectedSpell = ID_Spell.Spikes;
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
        if (spells.Any(a => a == expectedSpell))
        {
            UserSaves.instance.OnChangeSelectedSpells -= OnChangeSelectedSpells;
            SetInteractibleAllControlls(true);
            CallBackAndDestroy();
        }
    }

    /// <summary>
    /// Sets one interactable flag on slot buttons, tabs, close buttons and weapon buy and add
    /// buttons, and turns vertical scrolling of the spell list on or off. It is called with false
    /// in Start and with true on completion.
    /// </summary>
    private void SetInteractibleAllControlls(bool active)
    {
        for (int i = 0; i < shop.slots.slots.Length; i++)
        {
            shop.slots.slots[i].button.interactable = active;
        }

        shop.weaponTap.toggleTap.interactable = active;
        shop.spellsTap.toggleTap.interactable = active;
        shop.moneyTap.toggleTap.interactable = active;
        shop.buttonClose.interactable = active;
        var weapons = shop.GetComponentsInChildren<ShopWeaponItem>();
        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i].buttonBuy.interactable = active;
            weapons[i].buttonAdd.interactable = active;
        }
        scroll = shop.spellsTap.rootContent.GetComponentInParent<ScrollRect>();
        scroll.vertical = active;
        // The alternative close button is optional and is skipped when not assigned.
        if (shop.alternativeButtonClose != null)
        {
            shop.alternativeButtonClose.interactable = active;
        }
    }
}
