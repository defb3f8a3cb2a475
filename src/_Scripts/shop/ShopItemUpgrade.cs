/*
 * Describes purchasable upgrade lines. ShopItemUpgrades holds the upgrade table and prices, and
 * SpellUpgrades binds them to one spell type whose level and count live in UserSaves. A purchase
 * pays the price of the entry after the saved level, then applies it through GivePurchasedItem. An
 * unlock pays priceUnlock and then calls UpgradeItem.
 */
using UnityEngine;
using System;

[Serializable]
public class SpellUpgrades : ShopItemUpgrades {

	[Tooltip("Цена за покупку одной штуки")]
	public PriceInCoins priceForAdd;
	public const int countAddSpells = 1;
	public ID_Spell type;

	public override int indexCurrentUpgrade {
		get {
			return UserSaves.instance.GetSpellUpgrade (type);
		}
	}

	public override int indexMinUpgrade {
		get {
			return UserSave.minIndexSpellUpgrade;
		}
	}

	public override int indexMaxUpgrade {
		get {
			return UserSave.maxIndexSpellUpgrade;
		}
	}

	public override int id {
		get {
			return (int)type;
		}
	}

	public int countSpells {
		get{ 
			return UserSaves.instance.GetCountSpells(type);
		}
	}

	protected override void GivePurchasedItem () {
		UserSaves.instance.UpgradeSpell (type);
	}

	public override void UpgradeItem() {
		UserSaves.instance.UpgradeSpell (type);
	}
}



[Serializable]
public abstract class ShopItemUpgrades {
	public string name;
	[SerializeField]
	private string TitleTextID;

	public Sprite spriteIcon;
	public ShopItemUpgrade[] upgrades;

	public PriceInCoins priceUnlock;

	public abstract int indexCurrentUpgrade { get; }
	public abstract int indexMinUpgrade { get;  }
	public abstract int indexMaxUpgrade { get; }
	public abstract int id { get; }
	protected abstract void GivePurchasedItem ();

	public abstract void UpgradeItem();

	public string TitleText {
		get {
			return LocalizationFacade.GetTextById(TitleTextID);
		}
	}

	public ShopItemUpgrade currentUpgrade {
		get {
			// Takes the entry after the saved level, clamped to the allowed range. For example,
			// saved level 2 gives upgrades[3], and at the max index the last allowed entry is
			// returned again. upgrades needs at least indexMaxUpgrade + 1 entries.
			return upgrades [Mathf.Clamp (indexCurrentUpgrade + 1, indexMinUpgrade, indexMaxUpgrade)];
		}
	}

	public bool EnoughMoneyForPurchase(){
		return currentUpgrade.price.EnoughForPurchase;
	}
	/// <summary>
	/// Funds are not checked here; EnoughMoneyForPurchase is the separate check.
	/// </summary>
	public void ExecutePurchase(){
		currentUpgrade.price.TakePaid ();
		GivePurchasedItem ();
	}

	public void ExecuteUnlock () {
		priceUnlock.TakePaid();
		UpgradeItem();
	}
}
