/*
 * Tutorial step that waits for UserSaves.OnInstanceWeapon and blocks closing the UIChooseWeapon
 * window meanwhile, so the step can only end by placing a weapon. A UIChooseWeapon must already
 * exist when Start runs, and the handler is removed in OnDestroy.
 */
using UnityEngine;

public class Task_Instance_Any_Weapon : TutorialTaskBase
{
    protected override void Start()
    {
        base.Start();
        UserSaves.instance.OnInstanceWeapon += OnInstanceWeapon;
        UIChooseWeapon uiSelectAnyWeapon = FindObjectOfType<UIChooseWeapon>();
        uiSelectAnyWeapon.buttonClose.interactable = false;
        if(uiSelectAnyWeapon.alternativeButtonClose != null)
        {
            uiSelectAnyWeapon.alternativeButtonClose.interactable = false;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();   
        UserSaves.instance.OnInstanceWeapon -= OnInstanceWeapon;
    }

    private void OnInstanceWeapon()
    {
        CallBackAndDestroy();
    }
}
