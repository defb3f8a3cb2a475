/*
 * Tutorial step that makes the player press the buy button of the shop weapon item with
 * indexTypeItem 2. It completes at once if Gun2 is already upgraded. Otherwise it locks the shop's
 * tabs, close and add-money buttons and scrolling, and pins the arrow to the target button. The
 * click re-enables closing, closes the shop and finishes the task.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class Task_Click_Upgrade2 : TutorialTaskBase {

    private UIWindowShop shop;
    private ScrollRect scroll;

    private Button targetButton;
    public Transform arrow; 
    private void Awake()
    {
    }

    protected override void Start()
    {
        base.Start();
        // On this early exit shop and targetButton are still null, so CompleteWork skips both
        // guarded blocks.
        if(UserSaves.instance.GetWeaponUpgrade(ID_Weapon.Gun2) >= 1)
        {
            CompleteWork();
            return;
        }
        shop = FindObjectOfType<UIWindowShop>();
        ShopWeaponItem[] items = shop.GetComponentsInChildren<ShopWeaponItem>();
        // First throws if no item has indexTypeItem 2.
        targetButton = items.First(a => a.indexTypeItem == 2).buttonBuy;
        targetButton.interactable = true;

        scroll = shop.spellsTap.rootContent.GetComponentInParent<ScrollRect>();
        shop.weaponTap.toggleTap.interactable = false;
        shop.spellsTap.toggleTap.interactable = false;
        shop.moneyTap.toggleTap.interactable = false;
        scroll.vertical = false;

        shop.buttonClose.interactable = false;
        shop.buttonAddMoney.interactable = false;

        arrow.parent = targetButton.transform;
        arrow.localPosition = Vector3.zero;

        targetButton.onClick.AddListener(OnClickUpgrade);
    }


    private void OnClickUpgrade()
    {
        // Removed first so the button no longer calls this task after it is destroyed.
        targetButton.onClick.RemoveListener(OnClickUpgrade);
        CompleteWork();
    }

    private void CompleteWork()
    {
        if (targetButton != null)
        {
            targetButton.interactable = false;
        }
        if (shop != null)
        {
            shop.buttonClose.interactable = true;
            shop.CloseWindow();
        }
        CallBackAndDestroy();
    }

}
