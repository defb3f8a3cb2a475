/*
 * Tutorial step targeting Shop's buttonShop; on start it also moves the camera to normalized
 * position 0.3.
 */
using UnityEngine;
using UnityEngine.UI;

public class Task_Click_Shop2: TutorialClickButton
{
    public override Button button
    {
        get { return Shop.instance.buttonShop; }
    }

    protected override void Start()
    {
        base.Start();
        CameraController.instance.SetPosNormalized(0.3f);
    }
}
