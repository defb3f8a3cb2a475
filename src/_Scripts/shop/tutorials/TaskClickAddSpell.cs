/*
 * Tutorial task that waits for the player to press the add button of spell 0 in the shop. It first
 * tops up money when the player can't afford the add price and enables only that button; the click
 * re-enables the other shop controls, unhooks itself and reports completion.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class TaskClickAddSpell : TutorialTaskBase {
	
	ShopWeaponItem tntSpell;
	UIWindowShop shop;
    ShopWeaponItem[] spells;

    protected override void Start () {
        base.Start();
        shop = UIWindowShop.instance;
        var tntUpgrade = shop.spellsTap.spells.First(a => a.id == 0);
        if (!tntUpgrade.priceForAdd.EnoughForPurchase) {
            // The full price is added, not the shortfall, so afterwards money is at least the
            // price if it was not negative before.
            UserSaves.instance.Money += tntUpgrade.priceForAdd.price;
        }
        spells = shop.GetComponentsInChildren<ShopWeaponItem>();
        tntSpell = spells.First(a => a.indexTypeItem == 0);
		tntSpell.buttonAdd.interactable = true;
		tntSpell.buttonAdd.onClick.AddListener(OnClick);
	}
	void OnClick () {
		for (int i = 0; i < spells.Length; i++) {
			spells[i].buttonAdd.interactable = true;
            spells[i].buttonBuy.interactable = true;
		}
        tntSpell.buttonAdd.onClick.RemoveListener(OnClick);
        tntSpell.buttonBuy.interactable = true;
		shop.spellsTap.rootContent.GetComponentInParent <ScrollRect> ().vertical = true;
		shop.spellsTap.toggleTap.interactable = true;
		shop.weaponTap.toggleTap.interactable = true;
		shop.moneyTap.toggleTap.interactable = true;
        shop.buttonClose.interactable = true;
        if (shop.alternativeButtonClose != null) {
            shop.alternativeButtonClose.interactable = true;
        }
        CallBackAndDestroy();
    }
}
