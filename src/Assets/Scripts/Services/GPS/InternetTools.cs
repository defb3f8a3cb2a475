/*
 * Checks the connection by downloading urlCheckInternet in a coroutine on the scene's instance;
 * any received bytes count as online and zero as offline. The early execution order sets instance
 * before other scripts run Awake.
 */
using System;
using System.Collections;
using UnityEngine;

[DefaultExecutionOrder(-999)]
public class InternetTools : MonoBehaviour
{
    public static InternetTools instance;
    public string urlCheckInternet = "http://google.com";
    void Awake()
    {
        instance = this;
    }

    private static IEnumerator AsyncCheckInternet(Action<bool> callBack)
    {
        WWW www = new WWW(instance.urlCheckInternet);
        yield return www;
        if (www.bytesDownloaded == 0)
        {
            callBack.Invoke(false);
        }
        else
        {
            callBack.Invoke(true);
        }
    }

    public static void CheckInternet(Action<bool> callBack)
    {
        instance.StartCoroutine(AsyncCheckInternet(callBack));
    }
}
