/*
 * Base behaviour for pop-up windows: while enabled it can hold the camera paused, and on Start it
 * can line its x position up with the camera. An optional close button is wired on enable and
 * unwired on disable. Closing disables that button, plays a "Hide" animation if one exists, and
 * destroys the object after half a second of real time.
 */
using System.Collections;
using UnityEngine;
using System;
using UnityEngine.UI;

public class UIWindow : MonoBehaviour 
{
    public Action OnCompleteWork;
	public bool freezCamMove;
    public bool moveToCamOnStart;
    public Button alternativeButtonClose;
    protected static CameraController cameraController{get{return CameraController.instance;}}

    protected virtual void OnEnable()
    {
        if (freezCamMove && cameraController)
            cameraController.SetPaused(true);

        if(alternativeButtonClose!=null)
            alternativeButtonClose.onClick.AddListener(OnClickAlternativeButtonClose);
    }

    protected virtual void OnDisable()
    {
        if (freezCamMove && cameraController)
            cameraController.SetPaused(false);

        // RemoveAllListeners also drops any listeners added to this button elsewhere, not just the
        // one added in OnEnable.
        if (alternativeButtonClose != null)
            alternativeButtonClose.onClick.RemoveAllListeners();
    }
    protected virtual void Start()
    {
        if (moveToCamOnStart)
        {
            MoveToCam();
        }
    }

    /// <summary>
    /// Re-pausing every frame keeps the camera frozen even if something unpauses it while the
    /// window is open.
    /// </summary>
    protected virtual void LateUpdate()
	{
        if (freezCamMove && cameraController)
            cameraController.SetPaused(true);
	}

    public  void MoveToCam()
    {
        Vector3 pos = transform.position;
        // Only x follows the camera; y and z keep the window's own values.
        pos.x = cameraController.cameraPosition.x;
        transform.position = pos;
    }   
    void TryHideWindow()
    {
        var anim = GetComponentInChildren<Animator>();
        if (anim != null)
            anim.SetTrigger("Hide");
    }
    protected void DestroyAfterDeleyRealTime(float time = 0.5f)
    {
        StartCoroutine(ProgramDestroyAfterDeleyRealTime(time));
    }
    IEnumerator ProgramDestroyAfterDeleyRealTime(float time = 0.5f)
    {
        // A realtime wait still finishes when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(time);
        Destroy(gameObject);
    }
    protected virtual void HideAndDestoyWindow()
    {
        // Disabling the button stops repeated clicks from starting another hide and destroy during
        // the delay.
        if (alternativeButtonClose != null)
            alternativeButtonClose.interactable = false;
        TryHideWindow();
        DestroyAfterDeleyRealTime(0.5f);
    }
    protected virtual void CallBackHideDestoyWindow()
    {
        if (alternativeButtonClose != null)
            alternativeButtonClose.interactable = false;

        // Unlike HideAndDestoyWindow, this path notifies subscribers before hiding.
        if (OnCompleteWork != null)
            OnCompleteWork();

        TryHideWindow();
        DestroyAfterDeleyRealTime(0.5f);
    }
    protected virtual void OnClickAlternativeButtonClose()
    {
        CallBackHideDestoyWindow();
    }
}
