/*
 * Keeps a single persistent IAP_Manager and exposes Unity codeless IAP initialization through a
 * callback. Awake destroys duplicates and touches CodelessIAPStoreListener.Instance.
 * TryInitializePurchasing answers true at once when initialization is complete; otherwise it
 * stores the callback and waits for the listener's initialized event.
 */
using System;
using UnityEngine;

using UnityEngine.Purchasing;

[DefaultExecutionOrder(-500)]
public class IAP_Manager : MonoBehaviour
{

	public static IAP_Manager instance;
	private static Action<bool> callBack;

	public static bool initializationComplete
	{
		get
		{
			return CodelessIAPStoreListener.initializationComplete;
		}
	}

	void Awake()
	{
		if (instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			InitializePurchasing();
		}
	}

	void InitializePurchasing()
	{
		var builder = CodelessIAPStoreListener.Instance;
	}

	public static void TryInitializePurchasing(Action<bool> _callBack)
	{
		if (initializationComplete)
		{
			_callBack(true);
		}
		else
		{
			callBack = _callBack;
			CodelessIAPStoreListener.InitializePurchasing();
			CodelessIAPStoreListener.Instance.onInitializedEvent += Instance_onInitializedEvent;
		}
	}

	static void Instance_onInitializedEvent(bool success)
	{
		// Unsubscribing first means the handler runs once for each request.
		CodelessIAPStoreListener.Instance.onInitializedEvent -= Instance_onInitializedEvent;
		callBack(success);
	}
}
