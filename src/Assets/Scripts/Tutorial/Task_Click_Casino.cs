/*
 * Tutorial step that waits for a click on the meta-game casino button.
 */
using UnityEngine;
using UnityEngine.UI;

public class Task_Click_Casino : TutorialClickButton
{
	public override Button button {
		get {
			return UIMetaGame.instance.buttonToCasino;
		}
	}
}
