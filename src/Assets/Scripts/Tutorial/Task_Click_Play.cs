/*
 * Tutorial step for the Play button. It replaces the button's listeners with its own and, on
 * click, plays the girl window's shoot animation before running the normal play action.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Task_Click_Play : TutorialClickButton
{
	public GameObject arrow;
	public override Button button {
		get {
			return UIMetaGame.instance.buttonPlay;
		}
	}

	/// <summary>
	/// Does not call base.Start, so the base options and the maxLifeTime timeout are not applied
	/// here.
	/// </summary>
	protected override void Start()
	{
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(OnClickButtonPlay);
		StayInteractableOneButton(button);
	}




	void OnClickButtonPlay()
	{
		button.onClick.RemoveListener(OnClickButtonPlay);
		StartCoroutine(ProgrammWaitAnimEnd());
	}

	/// <summary>
	/// Waits on realtime, so the half-second pause passes even if timeScale is 0.
	/// </summary>
	IEnumerator ProgrammWaitAnimEnd()
	{
		button.interactable = false;
		arrow.SetActive(false);
		var windowGirl = FindObjectOfType<UIWindowGirlTalk>();
		yield return StartCoroutine(windowGirl.PlayShoot());
		windowGirl.animGirl.animation.Play("Idle");
		yield return new WaitForSecondsRealtime(0.5f);
		// The button is reinitialised before the play action is triggered through UIMetaGame.
		UIMetaGame.instance.ReInitButtonPlay();
		UIMetaGame.instance.OnClickButtonPlay();
		CallBackAndDestroy();
	}



}
