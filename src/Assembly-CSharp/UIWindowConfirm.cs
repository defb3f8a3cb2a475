/*
 * Yes/no dialog. Yes closes through CallBackHideDestoyWindow. No and the alternative close button
 * both raise OnClickNot and then close through HideAndDestoyWindow.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIWindowConfirm : UIWindow
{
    public Text textTitle;
    public Text textMessage;
    public Text textInButton;

    public Button buttonYes;
    public Button buttonNot;

    protected override void Start()
    {
        base.Start();
        buttonYes.onClick.AddListener(() =>
        {
            CallBackHideDestoyWindow();
        });
        // The No button is optional; without it, only Yes and the alternative close can dismiss
        // the dialog.
        if (this.buttonNot != null)
        {
            this.buttonNot.onClick.AddListener(() =>
            {
                OnClickButtonNot();
            });
        }
    }

    public event Action OnClickNot;

    void OnClickButtonNot()
    {      
        if (OnClickNot != null)
        {
            OnClickNot();
        }
        HideAndDestoyWindow();
    }

    protected override void OnClickAlternativeButtonClose()
    {
        OnClickButtonNot();
    }
}
