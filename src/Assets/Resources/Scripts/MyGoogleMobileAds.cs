/*
 * Wraps the Appodeal SDK for rewarded video ads and relays its events to one stored callback.
 * Start sets the static instance and initializes the SDK with auto-caching, so a video is fetched
 * in the background. RequestInterstitiaAD stores the callback and reports at once whether a video
 * is cached. ShowInterstitialAD then plays it, and the listener methods pass Finished and Closed
 * on to that callback.
 */
using System;
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class MyGoogleMobileAds : MonoBehaviour, IRewardedVideoAdListener
{

	public static MyGoogleMobileAds instance;
	/// <summary>
	/// Holds the callback from the latest RequestInterstitiaAD call; a new request replaces it, and
	/// the Finished and Closed handlers report to it.
	/// </summary>
	private Action<ADSCallBack> callBack;

	string androidAppId {
		get {
			return "YOUR_ANDROID_APPODEAL_APP_KEY";
		}
	}
	string iosAppId {
		get {
			return "YOUR_IOS_APPODEAL_APP_KEY";
		}
	}
	string appId {
		get {
			return androidAppId;
		}
	}

	string androidAdUnitId {
		get {
			return "YOUR_ANDROID_AD_UNIT_ID";
		}
	}
	string iosAdUnitId {
		get {
			return "YOUR_IOS_AD_UNIT_ID";
		}
	}
	string adUnitId {
		get {
			return androidAdUnitId;
		}
	}

	#region Unity Methods
	private void Start()
	{
		instance = this;
		ConfigureAds();
	}
	#endregion

	#region Private Methods
	private void ConfigureAds()
	{
		Debug.Log("Ad SDK Initialize with appid: " + appId + " unit id:" + adUnitId);
		Appodeal.disableWriteExternalStoragePermissionCheck();
		Appodeal.setRewardedVideoCallbacks(this);
		Appodeal.disableLocationPermissionCheck();
		Appodeal.setAutoCache(Appodeal.REWARDED_VIDEO, true);
		// Инициализация Appodeal SDK
		Appodeal.initialize(appId, Appodeal.REWARDED_VIDEO);
	}
	#endregion

	#region Public Methods
	public void RequestInterstitiaAD(Action<ADSCallBack> _callBack)
	{
		callBack = _callBack;
		// The check happens immediately and nothing waits for a load, so a caller gets
		// FailedToLoad while the first video is still caching.
		if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
		{
			_callBack(ADSCallBack.Loaded);
		}
		else
		{
			_callBack(ADSCallBack.FailedToLoad);
		}
	}

	public void ShowInterstitialAD()
	{
		Debug.Log("Command AD Show ");
		Appodeal.show(Appodeal.REWARDED_VIDEO);
	}
	#endregion

	#region Callback handlers

	public void onRewardedVideoFinished(double amount, string name)
	{
		Debug.Log("--AD-- Finished");
		if (callBack != null)
			callBack(ADSCallBack.Finished);
	}

	public void onRewardedVideoClosed(bool finished)
	{
		Debug.Log("--AD-- closed");
		if (callBack != null)
			callBack(ADSCallBack.Closed);
	}

	/// <summary>
	/// Only logs; the stored callback is not told, so callers learn of a missing video only through
	/// RequestInterstitiaAD.
	/// </summary>
	public void onRewardedVideoFailedToLoad()
	{
		Debug.Log("--AD-- fail to load");
	}

	public void onRewardedVideoLoaded(bool precache)
	{
		Debug.Log("--AD-- loaded");
	}

	public void onRewardedVideoShown()
	{
		Debug.Log("--AD-- shown");
	}

	public void onRewardedVideoExpired()
	{
		Debug.Log("--AD-- Interstitial Expired");
	}

	#endregion
}
