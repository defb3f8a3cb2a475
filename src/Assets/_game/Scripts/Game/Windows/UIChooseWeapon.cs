/*
 * Window listing weapons to choose from, built by Init from ConfigWeaponsList. Weapons with
 * upgrade level -1 are shown disabled with a price, unaffordable ones are dimmed, and items are
 * reordered by lockedState. Clicking an affordable weapon raises OnSelectWeapon with its type and
 * price, pays, and closes the window. Clicking any other weapon closes this window and opens the
 * shop on the money tab, hiding the meta-game UI until the shop calls back.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;

public class UIChooseWeapon : UIWindow
{
    public int maxCountColumn = 4;

    public ConfigWeaponsList weaponsConfig;
    public Transform contentRoot;
    public GameObject prefabItem;
    public Button buttonClose;
    public Image window;

    public event Action<ID_Weapon, int> OnSelectWeapon;
    private GridLayoutGroup uiGrid;
    private void Awake()
    {
        buttonClose.onClick.AddListener(() => {
            CallBackHideDestoyWindow();
        });
    }

    public void Init(params ID_Weapon[] availableWeaponsForChoose)
    {
        uiGrid = GetComponentInChildren<GridLayoutGroup>();
        // The column count is capped: 6 weapons with maxCountColumn 4 give 4 columns, while 2
        // weapons give 2.
        uiGrid.constraintCount = Mathf.Min(availableWeaponsForChoose.Length, maxCountColumn);
        List<SelectableWeaponElement> elementsAvaliable = new List<SelectableWeaponElement>();
        for (int i = 0; i < availableWeaponsForChoose.Length; i++)
        {
            // Declared inside the loop, so each click handler captures its own weapon type.
            var type = availableWeaponsForChoose[i];
            GameObject instance = GameObject.Instantiate(prefabItem, contentRoot);
            SelectableWeaponElement element = instance.GetComponent<SelectableWeaponElement>();
            element.Fill(weaponsConfig.DictWeapons[type].sprite, weaponsConfig.DictWeapons[type].price.price);
            elementsAvaliable.Add(element);
            if(UserSaves.instance.GetWeaponUpgrade(type) == -1)
            {
                element.DisableWeaponWithPrice();
            }
            else if(!weaponsConfig.DictWeapons[type].price.EnoughForPurchase)
            {
                element.WeaponBrightDown();
            }
            element.button.onClick.AddListener(() => {
                OnClickAtWeapon(type);
            });
        }
        // OrderBy is a stable sort, so items with equal lockedState keep the order of
        // availableWeaponsForChoose.
        elementsAvaliable = elementsAvaliable.OrderBy(a => a.lockedState).ToList();
        for(int i=0;i<elementsAvaliable.Count;i++)
        {
            elementsAvaliable[i].transform.SetSiblingIndex(i);
        }
        // The reordering above counts sibling indices from 0 among contentRoot's children; these
        // two calls then put window first and buttonClose last within their own parents.
        window.transform.SetAsFirstSibling();
        buttonClose.transform.SetAsLastSibling();
    }

    private void OnClickAtWeapon(ID_Weapon type)
    {
        if (weaponsConfig.DictWeapons[type].price.EnoughForPurchase)
        {
            if (OnSelectWeapon != null)
            {
                // Subscribers receive the price before TakePaid runs.
                OnSelectWeapon(type, weaponsConfig.DictWeapons[type].price.price);
            }
            weaponsConfig.DictWeapons[type].price.TakePaid();
            CallBackHideDestoyWindow();
        }
        else
        {
            // This window is destroyed and UIMetaGame hidden before the shop opens; the shop's
            // callback shows UIMetaGame again.
            Destroy(this.gameObject);
            UIMetaGame.instance.gameObject.SetActive(false);
            UIWindowShop.OpenWindowWithMoneyTab(() =>
            {
                UIMetaGame.instance.gameObject.SetActive(true);
            });
            HideAndDestoyWindow();
        }
    }
}
