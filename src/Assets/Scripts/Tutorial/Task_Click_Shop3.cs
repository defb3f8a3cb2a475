/*
 * Tutorial step targeting the casino's buttonToShop; on click it also sets the shop's selected tab
 * index to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Task_Click_Shop3 : TutorialClickButton
{
    public override Button button
    {
        get { return UIWindowCasino.instance.buttonToShop; }
    }
    protected override void OnClickToButton()
    {
        base.OnClickToButton();
        UIWindowShop.instance.indexSelectedTap = 1;
    }
}
