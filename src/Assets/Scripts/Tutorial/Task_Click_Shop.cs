/*
 * Tutorial step targeting UIMetaGame's buttonShop; all behaviour comes from TutorialClickButton.
 */
using UnityEngine;
using UnityEngine.UI;

public class Task_Click_Shop : TutorialClickButton
{
    public override Button button
    {
        get { return UIMetaGame.instance.buttonShop; }
    }
}
