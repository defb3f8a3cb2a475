/*
 * Window that wires its close button to the inherited CallBackHideDestoyWindow after base setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiBuyResource : UIWindow
{

    public Button buttonClose;

    protected override void Start()
    {
        base.Start();
        buttonClose.onClick.AddListener(()=>{CallBackHideDestoyWindow();});
    }
}
