/*
 * Tutorial step for the casino spin that forces the next prize to be one mustHaveSpell.
 */
using UnityEngine;
using UnityEngine.UI;

public class Task_Click_Rotate : TutorialClickButton
{

	public ID_Spell mustHaveSpell = ID_Spell.Mine;
	public override Button button {
		get {
			return UIWindowCasino.instance.buttonExecuteRotate;
		}
	}
	protected override void Start()
	{
		base.Start();

		var prize = new UIWindowCasino.Prize();
		prize.count = 1;
		prize.type = UIWindowCasino.ID_Prize_Type.SpellCount;
		prize.id_spell = mustHaveSpell;

		UIWindowCasino.instance.NextPrizeMustBeIt(prize);

		UIWindowCasino.instance.OnCompleteRotate = OnCompleteRotate;

	}

	/// <summary>
	/// Clears the callback before finishing, so later spins do not reach this destroyed task.
	/// </summary>
	private void OnCompleteRotate()
	{
		UIWindowCasino.instance.OnCompleteRotate = null;
		CallBackAndDestroy();
	}

	/// <summary>
	/// Clicking only deactivates the object, which also stops its timeout coroutine; the step ends
	/// when the spin completes.
	/// </summary>
	protected override void OnClickToButton()
	{
		gameObject.SetActive(false);
	}
}
