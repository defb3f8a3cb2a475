/*
 * Task that completes when the shop reports it closed; it leaves the static event on destroy, so
 * the event stops calling this object.
 */
using UnityEngine;

public class Task_wait_Close_Shop : TutorialTaskBase {

	protected override void Start () {
		base.Start ();
		UIWindowShop.OnCloseShop += this.OnCloseShop;
	}

	protected override void OnDestroy () {
		base.OnDestroy ();
		UIWindowShop.OnCloseShop -= this.OnCloseShop;
	}

	void OnCloseShop () {
		CallBackAndDestroy();
	}
}
