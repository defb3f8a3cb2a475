/*
 * Closes a popup window: the close, alternative close and sell buttons all call Close, which
 * raises OnCloseWindow for any subscribers and then destroys this object.
 */
using System;
using UnityEngine;

public class ActiveWeaponSlot : MonoBehaviour
{
    public event System.Action OnCloseWindow;
    public UnityEngine.UI.Button buttonClose;
    public UnityEngine.UI.Button alternativeButtonClose;
    public UnityEngine.UI.Button buttonSell;
    public UnityEngine.UI.Button buttonToolMove;
    public UnityEngine.UI.Text textPrice;
    public void Start()
    {
        buttonClose.onClick.AddListener(() => { Close(); });
        buttonSell.onClick.AddListener(() => { Close(); });
        alternativeButtonClose.onClick.AddListener(Close);
    }

    /// <summary>
    /// The event is raised before Destroy, so listeners run while the window still exists.
    /// </summary>
    public void Close()
    {
        
        if(OnCloseWindow!=null)
        OnCloseWindow();
        
        if (gameObject == null)
            Debug.Log("here error");
        Destroy(gameObject);
    }
}
