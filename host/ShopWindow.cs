using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

// Окно магазина UIWindowShop: вкладки оружия, заклинаний и монет, слоты заклинаний.
public static class ShopWindow
{
    /// <summary>
    /// Builds the item prefabs and the UIWindowShop prefab. config.weapons and config.spells supply
    /// the weapon and spell tab items.
    /// </summary>
    public static void Register(ConfigWeaponsList config)
    {
        var weaponItem = Item("UI/ShopWeaponItem");
        // у оружия нет кнопки докупки зарядов
        weaponItem.GetComponent<ShopWeaponItem>().buttonAdd.gameObject.SetActive(false);

        var spellItem = Item("UI/ShopSpellItem");
        var spellView = spellItem.GetComponent<ShopWeaponItem>();
        spellView.barNextRadius = null;
        var drag = spellItem.AddComponent<SpellDragController>();
        drag.item = spellView;
        Build.Fill(drag);

        var moneyItem = Build.Prefab("UI/ShopMoneyItem");
        var moneyView = moneyItem.AddComponent<ShopMoneyItem>();
        moneyView.iapButton = Scenes.Button(moneyItem, "iapButton").gameObject.AddComponent<IAPButton>();
        Build.Fill(moneyView);

        var go = Build.Prefab("Windows/UIWindowShop");
        var shop = go.AddComponent<UIWindowShop>();
        var group = Build.Go("tabs", go.transform).AddComponent<ToggleGroup>();
        var scroll = Build.Go("Scroll", go.transform);
        scroll.AddComponent<ScrollRect>();

        var slotsObject = Build.Go("SpellSlots", go.transform);
        // Hidden at start. The spells tab lists it as an additional window.
        slotsObject.SetActive(false);
        shop.slots = slotsObject.AddComponent<SpellSlots>();
        // One slot per UserSave.maxCountSpellSlots. Slot i ("SpellSlot_0" upward) uses the unlock
        // price for index i, counted from 0.
        shop.slots.slots = Enumerable.Range(0, UserSave.maxCountSpellSlots).Select(i =>
        {
            var slot = Build.Go("SpellSlot_" + i, slotsObject.transform).AddComponent<SpellSlot>();
            slot.priceUnlock = GamePlayData.Price(GamePlayData.SpellSlotPrice(i));
            slot.colorLocked = new Color(0.5f, 0.5f, 0.5f, 1);
            Build.Fill(slot);
            return slot;
        }).ToArray();
        // One sprite per configured spell, keyed by spell id.
        shop.slots.spellSprites = config.spells.Select(s => new SpellSlots.SpellSprite { type = s.id, sprite = s.sprite }).ToArray();

        shop.weaponTap = new TapWeapon { weapons = config.weapons.Select(w => GamePlayData.ShopWeapon(w.id, w.sprite)).ToArray() };
        Tab(shop.weaponTap, "Weapons", weaponItem, go, scroll, group);
        shop.spellsTap = new TapSpells { spells = config.spells.Select(s => GamePlayData.ShopSpell(s.id, s.sprite)).ToArray() };
        Tab(shop.spellsTap, "Spells", spellItem, go, scroll, group);
        // Must follow Tab(...), which resets additionalWindows to an empty array.
        shop.spellsTap.additionalWindows = new[] { slotsObject };
        var warning = Build.Go("warningMessage", go.transform);
        Build.Go("message", warning.transform).AddComponent<TranslatableUIText>().id = "NoConnection";
        warning.SetActive(false);
        shop.moneyTap = new TapMoney
        {
            moneyPacks = GamePlayData.MoneyPacks(GamePlayScene.Icon("coins")),
            warningMessageObj = warning,
            buttonCkeckInternet = Scenes.Button(warning, "buttonCkeckInternet")
        };
        Tab(shop.moneyTap, "Money", moneyItem, go, scroll, group);
        shop.unlockedContentByGradeShop = GamePlayData.UnlockedContentByGradeShop();
        // верхняя панель базы скрыта, пока открыт магазин: у окна свой счётчик монет
        Build.Add<TextMoneyCounter>(Build.Go("Coins", go.transform));
        Build.Fill(shop);
    }

    static GameObject Item(string path)
    {
        var go = Build.Prefab(path);
        var item = Build.Add<ShopWeaponItem>(go);
        item.barGrade = Build.Add<UIBarTiles>(Build.Go("barGrade", go.transform));
        item.barGrade.tiles = new Image[0];
        return go;
    }

    static void Tab(ShopTap tap, string name, GameObject prefabItem, GameObject window, GameObject scroll, ToggleGroup group)
    {
        tap.prefabItem = prefabItem;
        tap.rootContent = Build.Go("content" + name, scroll.transform).transform;
        tap.additionalWindows = new GameObject[0];
        tap.maskHideContent = Build.Go("mask" + name, window.transform);
        // Each tab's mask starts hidden.
        tap.maskHideContent.SetActive(false);
        tap.toggleTap = Build.Go("toggle" + name, group.transform).AddComponent<Toggle>();
        // All tab toggles share one ToggleGroup, so at most one tab is on at a time.
        tap.toggleTap.group = group;
    }
}
