/*
 * Tutorial step that points an arrow at the buy button of the shop card whose indexTypeItem is 0
 * and waits for that button to be pressed. After a 0.1 s delay it finds the shop and disables
 * every other buy button, the three tab toggles, vertical scrolling, and the close and add-money
 * buttons. It then parents the arrow to the target button. Pressing the button removes the
 * listener, destroys the arrow and reports completion.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Task_Click_Upgrade : TutorialTaskBase
{
	UIWindowShop shop;
	ScrollRect scroll;
    Button targetButton;
    public Transform arrow;

	private void Awake ()
	{
        arrow.gameObject.SetActive(false);
	}

	protected override void Start ()
	{
		base.Start ();
		StartCoroutine (ProgrammShowArrowOverButtonUpgrade ());
	}
	
    IEnumerator ProgrammShowArrowOverButtonUpgrade ()
    {
        yield return new WaitForSeconds (0.1f);
        shop = FindObjectOfType<UIWindowShop>();
        var weapons = shop.GetComponentsInChildren<ShopWeaponItem>();
        foreach (var item in weapons)
        {
            item.buttonBuy.interactable = false;
        }

        // First throws if no card has indexTypeItem 0.
        targetButton = weapons.First(a=>a.indexTypeItem==0).buttonBuy;
        targetButton.interactable = true;
        scroll = shop.spellsTap.rootContent.GetComponentInParent<ScrollRect>();
        shop.weaponTap.toggleTap.interactable = false;
        shop.spellsTap.toggleTap.interactable = false;
        shop.moneyTap.toggleTap.interactable = false;
        scroll.vertical = false;
        shop.buttonClose.interactable = false;
        shop.buttonAddMoney.interactable = false;
        arrow.gameObject.SetActive (true);
        // From here the arrow follows the button, centred on it.
        arrow.parent = targetButton.transform;   
        arrow.localPosition = Vector3.zero;
        targetButton.onClick.AddListener(OnClickUpgrade);
    }

	void OnClickUpgrade ()
	{
        targetButton.interactable = false;
        targetButton.onClick.RemoveListener(OnClickUpgrade);
		CompleteWork ();
	}
    void CompleteWork ()
    {
        if (arrow.gameObject != null)
            Destroy(arrow.gameObject);

        CallBackAndDestroy();
    }
}
