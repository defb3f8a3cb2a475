/*
 * Same flow as the add-spell task, but for the buy button of spell 0: money is topped up by the
 * current upgrade price, and the shop is found by search rather than through its singleton.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TaskClickUpgradeSpell : TutorialTaskBase {

	ShopWeaponItem tntSpell;
	UIWindowShop shop;
	ShopWeaponItem[] spells;

	protected override void Start () {
		base.Start ();
		shop = FindObjectOfType<UIWindowShop> ();
		spells = shop.GetComponentsInChildren<ShopWeaponItem>();
		// First() throws if no shop item has indexTypeItem 0, and below if no spell has id 0.
		tntSpell = spells.First(a => a.indexTypeItem == 0);
        var tntUpgrade = shop.spellsTap.spells.First(a => a.id == 0);
        if (!tntUpgrade.currentUpgrade.price.EnoughForPurchase) {
            UserSaves.instance.Money += tntUpgrade.currentUpgrade.price.price;
        }
        tntSpell.buttonBuy.interactable = true;
		tntSpell.buttonBuy.onClick.AddListener(OnClick);
	}
	void OnClick () {
        for (int i = 0; i < spells.Length; i++) {
            spells[i].buttonAdd.interactable = true;
            spells[i].buttonBuy.interactable = true;
        }
        tntSpell.buttonBuy.onClick.RemoveListener(OnClick);
		shop.spellsTap.rootContent.GetComponentInParent <ScrollRect>().vertical = true;
		shop.weaponTap.toggleTap.interactable = true;
		shop.moneyTap.toggleTap.interactable = true;
		shop.buttonClose.interactable = true;
        CallBackAndDestroy();
	}
}
