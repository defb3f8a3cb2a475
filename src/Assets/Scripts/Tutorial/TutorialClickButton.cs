/*
 * Base for tutorial steps that wait for one button click. Start subscribes to the button and
 * disables the known UI buttons except that one. Finishing re-enables the buttons, unsubscribes,
 * then raises the callback and destroys the step.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public abstract class TutorialClickButton : TutorialTaskBase
{
	public abstract Button button { get; }
	/// <summary>
	/// Timeout in scaled seconds; zero or less means the step waits for the click indefinitely.
	/// </summary>
	public float maxLifeTime;

	protected override void Start()
	{
		base.Start();

		button.onClick.AddListener(OnClickToButton);
		StayInteractableOneButton(button);

		if (maxLifeTime > 0)
			StartCoroutine(ProgrammWaitEnd());
	}

	/// <summary>
	/// The button getter is read again here, so it must still return the same button that Start
	/// subscribed to.
	/// </summary>
	protected override void CallBackAndDestroy()
	{
		RestoreInteractableButtons();
		button.onClick.RemoveListener(OnClickToButton);
		base.CallBackAndDestroy();
	}

	protected virtual void OnClickToButton()
	{
		CallBackAndDestroy();
	}

	protected void StayInteractableOneButton(Button buttonForEnable)
	{
		SetInteractableButtons(false);
		buttonForEnable.interactable = true;
	}

	protected void RestoreInteractableButtons()
	{
		SetInteractableButtons(true);
	}

	private IEnumerator ProgrammWaitEnd()
	{
		yield return new WaitForSeconds(maxLifeTime);
		CallBackAndDestroy();
	}
}
