/*
 * Click-button task for the second weapon slot; it is completed from outside through
 * IsWaitCloseWindowChooseWeapon, not through Update.
 */
using UnityEngine;

public class TaskWaitShowSecondPos : TutorialClickButton {

	bool isWaitCloseWindowChooseWeapon;

	public bool IsWaitCloseWindowChooseWeapon {
		get {
			return isWaitCloseWindowChooseWeapon;
		}
		set {
			// Only a change acts: switching to true stops the base coroutines, and switching back
			// to false completes and destroys the task.
			if (isWaitCloseWindowChooseWeapon != value) {
				if (value == true) {
					StopAllCoroutines ();
				} else {
					CallBackAndDestroy ();
				}
				isWaitCloseWindowChooseWeapon = value;
			}
		}
	}


	public override UnityEngine.UI.Button button {
		get {
			return Home.instance.secondWeaponSlot.button;
		}
	}

	protected override void Start () {
		base.Start ();
	}

	void OnClickToSecondSlot () {
	}

	protected override void Update () {
	}
}
