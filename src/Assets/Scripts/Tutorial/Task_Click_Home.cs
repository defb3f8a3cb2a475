/*
 * Tutorial step that waits for a click on the home upgrade button.
 */
using UnityEngine;
using UnityEngine.UI;

public class Task_Click_Home : TutorialClickButton
{
	public override Button button {
		get {
			return UIHome.instance.buttonUpgrade;
		}
	}

}
