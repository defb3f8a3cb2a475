/*
 * Tutorial click step targeting Shop.instance.buttonUpgrade. While it lives, the camera sits at
 * normalized position 0.3 and the shop does not auto-open for lack of money; OnDestroy restores
 * that flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class Task_Click_UpgradeShop : TutorialClickButton
{
    public override Button button
    {
        get
        {
            return Shop.instance.buttonUpgrade;
        }
    }

    protected override void Start()
    {
        base.Start();
        CameraController.instance.SetPosNormalized(0.3f);
        Shop.instance.isOpenShopIfNotMoney = false;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Shop.instance.isOpenShopIfNotMoney = true;
    }

}
