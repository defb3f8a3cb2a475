/*
 * Tutorial step that waits until the player switches the shop to the spell tab. 0.1 s after Start
 * it finds the shop window and disables weapon buys, both close buttons, the add-money button and
 * the other tabs. It then listens to the spell tab's toggle.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Task_Open_SpellTab : TutorialTaskBase {

    protected override void Start()
    {
        base.Start();
        StartCoroutine(ProgramWork());
    }

    private IEnumerator ProgramWork()
    {
        yield return new WaitForSeconds(0.1f);
        // FindObjectOfType returns null if no UIWindowShop exists at this point.
        var shop = FindObjectOfType<UIWindowShop>();
        var weapons = shop.GetComponentsInChildren<ShopWeaponItem>();
        for(int i=0;i<weapons.Length;i++)
        {
            weapons[i].buttonBuy.interactable = false;
        }
        shop.alternativeButtonClose.interactable = false;
        shop.buttonAddMoney.interactable = false;
        shop.weaponTap.toggleTap.interactable = false;
        shop.moneyTap.toggleTap.interactable = false;
        shop.buttonClose.interactable = false;

        shop.spellsTap.toggleTap.onValueChanged.AddListener(OnChangeSpellTabState);

        // Moves the task object onto the shop window.
        transform.position = shop.transform.position;

    }

    private void OnChangeSpellTabState(bool state)
    {
        // Unchecking the toggle is ignored; only switching it on finishes the task.
        if(state)
        {
            UIWindowShop.instance.spellsTap.toggleTap.onValueChanged.RemoveListener(OnChangeSpellTabState);
            CallBackAndDestroy();
        }
    }
}
