/*
 * Click-button task aimed at the home screen's first weapon slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class Task_Weapon_slot : TutorialClickButton {

	public override Button button {
		get {
			return Home.instance.firstWeaponSlot.button;
		}
	}
}
