/*
 * Runs a burn effect: ApplyBurning ignores calls while isBurning is set; otherwise a coroutine
 * repeatedly applies damage times modPower through this object's DamageReceiver, then clears
 * isBurning.
 */
using System;
using System.Collections;
using UnityEngine;

public class FXReceiver : MonoBehaviour
{
	public bool isBurning;
	[HideInInspector]
	public float modPower = 1;

	public void ApplyBurning(float duration, float damage, float deleyAction)
	{
		if (!isBurning)
		{
			isBurning = true;
			StartCoroutine(ProgramBurning(duration, damage, deleyAction));
		}
	}

	IEnumerator ProgramBurning(float duration, float damage, float deleyAction)
	{
		DamageReceiver damageReceiver = GetComponent<DamageReceiver>();
		yield return StartCoroutine(ProgrammExecuteActions(duration, deleyAction, () =>
		{
			damageReceiver.ApplyDamage(damage * modPower);
		}));
		isBurning = false;

	}

	IEnumerator ProgrammExecuteActions(float duration, float deley, Action act)
	{
		float timePassed = 0;

		// Damage lands before each wait, so duration 3 and delay 1 hit at 0, 1 and 2 seconds,
		// which is three ticks.
		while (timePassed < duration)
		{
			act();
			yield return new WaitForSeconds(deley);
			timePassed += deley;
		}
	}
}
