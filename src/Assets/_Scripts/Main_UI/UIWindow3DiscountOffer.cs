/*
 * Window whose only added behaviour is a close button that runs the base window's hide-and-destroy
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWindow3DiscountOffer : UIWindow
{
    public Button buttonCloseWindow;
    protected override void Start()
    {
        base.Start();
        buttonCloseWindow.onClick.AddListener(()=>{CallBackHideDestoyWindow();});
    }
}
