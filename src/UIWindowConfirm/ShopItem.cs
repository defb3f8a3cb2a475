/*
 * Builds the shop tab for upgradable items: one tile per entry, sorted by priority, each tile's
 * bars, colours, price and buy button set from that item's upgrade data. Init first fills each
 * upgrade's "previous" bar values. InstantiateContentTap then creates the tiles and stores a sort
 * action, and UpdateUI refreshes every tile through UpdateItemState. Each button click buys or
 * unlocks, then calls UpdateItemState again on the same tile. WeaponUpgrades supplies that data
 * for weapons, reading and raising the weapon's level stored in UserSaves.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Subclasses supply the item list and its count, plus two lookups: whether a shop grade unlocks a
/// given id, and the current level of an id (-1 when it is not yet owned).
/// </summary>
[System.Serializable]
abstract public class TapItems : ShopTap
{
    //цвета
    public Color colorDisabledBGItem = Color.white;
    public Color colorDisabledBGIcon = Color.white;
    public Color colorDisabledIcon = Color.white;

    public Color colorLockedWeapon = Color.white;
    public Color colorUnLockedWeapon = Color.white;
    public Color colorUpgradedWeapon = Color.white;
    public Color colorLockedInShopWeapon = Color.white;

    public Color colorNormalSmallIcons = Color.white;
    public Color colorLockedSmallIcons = Color.white;

    abstract public ShopItemUpgrades[] Items { get; }
    /// <summary>
    /// For each item, upgrade n gets the fill values of upgrade n-1 as its "previous" values, so a
    /// tile can draw the old bar under the new one. With damage fills 0.2 and 0.5,
    /// upgrades[1].previousFillAmountDamageBar becomes 0.2. upgrades[0] is skipped and keeps its
    /// own previous values.
    /// </summary>
    public override void Init(UIWindowShop _manager)
    {
        //обработка текущих занчений для каждого апргрейда в списку всех вешей в магазин каждого типа вооружения(Оружие,защита...)
        for (int i = 0; i < Items.Length; i++)
        {
            //смотрим только на не первой начальной версии, первый объект типа вооружения мы пропускаем
            for (int n = 1; n < Items[i].upgrades.Length; n++)
            {
                //берем предпоследние обновление и заносим в предыдущее значение прогрессбара
                Items[i].upgrades[n].previousFillAmountDamageBar = Items[i].upgrades[n - 1].fillAmountDamageBar;
                Items[i].upgrades[n].previousFillAmountRadiusBar = Items[i].upgrades[n - 1].fillAmountRadiusBar;
            }
        }
        base.Init(_manager);
    }

    /// <summary>
    /// Bounds the loop that reads Items[i], so it must not exceed Items.Length.
    /// </summary>
    abstract public int countItems { get; }
    /// <summary>
    /// Создается UI элемент для каждой вещи в магазине, сортирует
    /// </summary>
    /// <returns></returns>
    protected override List<GameObject> InstantiateContentTap()
    {

        List<GameObject> returnValue = new List<GameObject>();
        
        // Kept apart from returnValue so the sort closure can reorder the tile components without
        // changing the list this method returns.
        List<ShopWeaponItem>  createdItems = new List<ShopWeaponItem>();

        for (int i = 0; i < countItems; i++)
        {
            //создание экз префаба shopitem
            GameObject itemGo = GameObject.Instantiate(prefabItem, rootContent);
            // Resets the scale after parenting under rootContent.
            itemGo.transform.localScale = new Vector3(1f, 1f, 1f);

            ShopWeaponItem item = itemGo.GetComponent<ShopWeaponItem>();

            //получение данных предмета из списка
            ShopItemUpgrades data = Items[i];
            //обновление state для каждого предмета
            UpdateItemState(item, data);
            //добавление созданного префаба в список созданных префабов для данного раздела магазина
            returnValue.Add(itemGo);
            createdItems.Add(item);
        }

        //сортировка для вывода вешей в определенном порядке, тоесть каждая веша имеет свой приоритет вывода
        actionSort = new System.Action(() =>
        {
            // OrderBy is stable, so tiles with equal priority keep their creation order. The
            // result is written back to the captured list, so later runs of actionSort start from
            // the sorted order.
            createdItems = createdItems.OrderBy(a => a.priority).ToList();

            for (int i = 0; i < createdItems.Count; i++)
            {
                // Only the sibling index changes, which sets the order in the layout; returnValue
                // keeps creation order.
                createdItems[i].transform.SetSiblingIndex(i);
            }
        });

        SortContent();

        return returnValue;
    }

    public override void UpdateUI()
    {
        // Pairs listItems[i] with Items[i] by position, so the two must stay in the same order.
        for (int i = 0; i < listItems.Count; i++)
        {
            // получить "плитку" предмета
            ShopWeaponItem item = listItems[i].GetComponent<ShopWeaponItem>();

            //данные предмета
            ShopItemUpgrades data = Items[i];

            //обновление перед тем как показать item пользователю
            UpdateItemState(item, data);
        }
    }

    abstract protected bool ContinsInGradeShop(int indexGrade, int idContent);
    abstract protected int GetContentGrade(int id);

    /// <summary>
    /// Runs when a tile is built, on every UpdateUI, and again after each successful click, so all
    /// of it must be safe to repeat on the same tile.
    /// </summary>
    protected virtual void UpdateItemState(ShopWeaponItem item, ShopItemUpgrades data)
    {
        // update Icon
        int id = data.id;
        item.imageIcon.sprite = data.spriteIcon;
        item.textName.text = data.TitleText;
        // The grade tiles are set only for a level of 0 or more; at -1 the item is not owned.
        if(data.indexCurrentUpgrade >= 0)
        {
            item.barGrade.SetCountEnabledTiles(data.indexCurrentUpgrade);
        }

        item.barDamage.fillAmount = data.currentUpgrade.previousFillAmountDamageBar;
        item.barNextDamage.fillAmount = data.currentUpgrade.fillAmountDamageBar;
        item.textDamage.text = data.currentUpgrade.textDamage;

        // Tiles without a next-radius bar carry no radius stats, so all radius fields are left
        // alone for them.
        if (item.barNextRadius != null)
        {
            item.barRadius.fillAmount = data.currentUpgrade.previousFillAmountRadiusBar;
            item.barNextRadius.fillAmount = data.currentUpgrade.fillAmountRadiusBar;
            item.textRadius.text = data.currentUpgrade.textRadius;
        }

        item.indexTypeItem = id;


        // Finds the first shop grade whose unlocked content holds this id. A match at grade 2
        // shows "level 3" through SetLevelForUnlock(idUnlockGrade + 1). No match logs an error and
        // shows 0.
        int idUnlockGrade = -1;
        for (int i = 0; i < manager.unlockedContentByGradeShop.Length; i++)
        {
            bool isContinsInGradeShop = ContinsInGradeShop(i, id);

            if (isContinsInGradeShop)
            {
                idUnlockGrade = i;
                break;
            }
        }

        if (idUnlockGrade == -1)
        {
            Debug.LogError(string.Format("Weapon {0} not cotains in in list unlockedContentByGradeShop ", id.ToString()));
        }

        item.SetLevelForUnlock(idUnlockGrade + 1);

        //скрыть элементы из UI показывающие что item закрыт и необходимо достичь определенного проккачанного уровня для открытия   
        item.textDescriptionForUnlock.enabled = false;
        item.barGrade.gameObject.SetActive(false);

        //установка цвета иконки виджета
        item.SetItemColor(Color.white);

        //если указанный "тип содержимого"  указанный в параметре "id" открыт
        if (ContinsInGradeShop(UserSaves.instance.ShopUpgrade, id) || GetContentGrade(id) >= 0)
        {
            // An item that the current shop grade unlocks but that is still at level -1 gets its
            // first upgrade here for free. For weapons this raises the saved level by one.
            if (GetContentGrade(id) == -1)
            {
                data.UpgradeItem();
            }

            //отключение изображения замка
            item.imageLock.enabled = false;
            //включение кнопки покупки
            item.buttonBuy.gameObject.SetActive(true);
            item.textDescriptionForUnlock.enabled = false;

            //начальная установка ценника на кнопку
            item.priceButtonBuy.text = data.currentUpgrade.price.price.ToString();


            // Read after the free upgrade above, so it already holds the new level.
            int indexCurrentUpgrade = data.indexCurrentUpgrade;

            //если "текущий обновления" данного типа содержимого равно "максимальному обновлению" 
            //(если текущее обновление строения на максимальном уровне)
            if (indexCurrentUpgrade >= data.indexMaxUpgrade)
            {
                item.imageLock.enabled = false;
                item.textOnButtonBuy.text = LocalizationFacade.GetTextById("Max");
                item.imageButtonBuy.color = colorUpgradedWeapon;
                item.buttonBuy.interactable = false;
                item.imageCoinOnButton.enabled = false;
                item.priceButtonBuy.enabled = false;
                item.barDamage.fillAmount = data.currentUpgrade.fillAmountDamageBar;
                item.barNextDamage.fillAmount = 0;
                item.textDamage.gameObject.SetActive(false);
                if (item.barNextRadius != null)
                {
                    item.iconBarRadius.color = colorNormalSmallIcons;
                    item.SetRadiusBarLocPos(new Vector3(-24.4f, -36.6f, 0));
                    item.SetDamageBarLocPos(new Vector3(-24.4f, 0.4f, 0));
                    item.textRadius.gameObject.SetActive(false);
                    item.barRadius.fillAmount = data.currentUpgrade.fillAmountRadiusBar;
                    item.barNextRadius.fillAmount = 0;
                }
                else
                {
                    item.SetDamageBarLocPos(new Vector3(-23.3f, 23.6f, 0.7f));
                }
            }
            else if (indexCurrentUpgrade == -1)
            {
                item.textOnButtonBuy.text = "Unlock";
                item.imageButtonBuy.color = colorLockedWeapon;

            }
            else
            {
                item.imageLock.enabled = false;
                item.barGrade.gameObject.SetActive(true);
                item.textOnButtonBuy.text = LocalizationFacade.GetTextById("Upgrade");
                item.imageButtonBuy.color = colorUnLockedWeapon;
                item.iconBarDamage.color = colorNormalSmallIcons;
                if (item.barNextRadius != null)
                {
                    item.iconBarRadius.color = colorNormalSmallIcons;
                    item.SetRadiusBarLocPos(new Vector3(-24.4f, -36.6f, 0));
                    item.SetDamageBarLocPos(new Vector3(-24.4f, 0.4f, 0));
                }
                else
                {
                    item.SetDamageBarLocPos(new Vector3(-23.3f, 23.6f, 0.7f));
                }
            }

            //обработчик кнопки Buy или Upgrade
            item.buttonBuy.onClick.RemoveAllListeners();
            // Old listeners are removed first, so repeated refreshes never stack handlers. The
            // closure captures this tile and its data. A purchase refreshes the tile, which
            // registers the handler again. When coins are short, the shop switches to tab index 2.
            item.buttonBuy.onClick.AddListener(() =>
            {
                // если количество монет для покупки данного типа "содержимого"
                if (data.EnoughMoneyForPurchase())
                {
                    data.ExecutePurchase();
                    UpdateItemState(item, data);
                }
                else
                {
                    Debug.Log("girl say - not money for purchase");
                    UIWindowShop.instance.SelectTab(2);
                }
            });


        }
        else
        {
            // Locked content shows the unlock price and the level-0 bars, with the colours for
            // disabled items.
            item.textDescriptionForUnlock.enabled = true;
            item.textOnButtonBuy.text = LocalizationFacade.GetTextById("Open");
            item.imageButtonBuy.color = colorLockedInShopWeapon;
            item.SetItemColor(colorDisabledIcon, colorDisabledBGIcon, colorDisabledBGItem);
            item.priceButtonBuy.text = data.priceUnlock.price.ToString();
            item.barDamage.fillAmount = data.upgrades[0].fillAmountDamageBar;
            item.iconBarDamage.color = colorLockedSmallIcons;
            if (item.barNextRadius != null)
            {
                item.imageLock.enabled = true;
                item.iconBarRadius.color = colorLockedSmallIcons;
                item.barRadius.fillAmount = data.upgrades[0].fillAmountRadiusBar;
                item.SetRadiusBarLocPos(new Vector3(199.2f, 27.5f, 0));
                item.SetDamageBarLocPos(new Vector3(199.2f, 56.5f, 0));
            }
            else
            {
                // Tiles without a radius bar treat their id as an ID_Spell. The lock icon shows
                // only while the player holds none of that spell.
                item.imageLock.enabled = UserSaves.instance.GetCountSpells((ID_Spell)data.id) == 0;
                item.SetDamageBarLocPos(new Vector3(188.8f, 26.4f, 0.7f));
            }

            // Same reset-then-register pattern as the buy handler, but it pays priceUnlock and
            // calls ExecuteUnlock.
            item.buttonBuy.onClick.RemoveAllListeners();
            item.buttonBuy.onClick.AddListener(() =>
            {
                // если количество монет для покупки данного типа содержимого
                if (data.priceUnlock.EnoughForPurchase)
                {
                    data.ExecuteUnlock();
                    UpdateItemState(item, data);
                }
                else
                {
                    Debug.Log("girl say - not money for purchase");
                    UIWindowShop.instance.SelectTab(2);
                }
            });
        }
    }
}

/// <summary>
/// Upgrade data of a weapon in the shop
/// </summary>
[System.Serializable]
public class WeaponUpgrades : ShopItemUpgrades
{
    /// <summary>
    /// Its integer value is the id that the shop matches against shop grade content.
    /// </summary>
    public ID_Weapon type;

    public override int indexCurrentUpgrade
    {
        get
        {
            // Comes straight from the save data, so the level can change between reads once an
            // upgrade is bought.
            return UserSaves.instance.GetWeaponUpgrade(type);
        }
    }

    public override int indexMinUpgrade
    {
        get
        {
            return UserSave.minIndexWeaponUpgrade;
        }
    }

    public override int indexMaxUpgrade
    {
        get
        {
            // With countWeaponGrades = 6, the top index is 5.
            return GameConfig.countWeaponGrades - 1;
        }
    }

    public override int id
    {
        get
        {
            return (int)type;
        }
    }

    /// <summary>
    /// A purchase and the free unlock upgrade both raise the stored level by calling
    /// UserSaves.UpgradeWeapon.
    /// </summary>
    protected override void GivePurchasedItem()
    {
        UserSaves.instance.UpgradeWeapon(type);
    }

    public override void UpgradeItem()
    {
        UserSaves.instance.UpgradeWeapon(type);
    }
}
