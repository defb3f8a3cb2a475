/*
 * Tutorial step whose target is FactoryUI's buttonSellBottels. On start it also moves the camera
 * to normalized position 1 and calls MoveToCam on any UIWindowGirlTalk it finds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Task_Click_SellBottles : TutorialClickButton
{
    public override Button button
    {
        get { return FactoryUI.instance.buttonSellBottels; }
    }

    protected override void Start()
    {
        base.Start();
        CameraController.instance.SetPosNormalized(1);
        UIWindowGirlTalk UIGirl=FindObjectOfType<UIWindowGirlTalk>();
        if (UIGirl!=null)
        {
            UIGirl.MoveToCam();
        }
    }
}
