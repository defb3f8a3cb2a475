/*
 * Tutorial step that teaches the TNT spell. It pauses every gun, locks the pause button, stops the
 * spawner's coroutines and spawns zombies at fixed points. After a delay it shows a hint animation
 * and freezes time. The step finishes once the saved TNT count drops below its value at the start,
 * at which point time, spawning and guns resume.
 */
using System.Collections;
using UnityEngine;

public class Task_Apply_Spell : TutorialTaskBase
{

	public float deleyStartAnim;
	public GameObject animShowHowDoIt;
	int startCountSpells;

	public GameObject prefabZombie;
	public Transform[] placeSpawnZombie;

	void Awake()
	{
		animShowHowDoIt.SetActive(false);
	}

	protected override void Start()
	{
		base.Start();

		StartCoroutine(ProgrammWait());
	}

	/// <summary>
	/// Cached so the same guns can be unpaused when the step ends.
	/// </summary>
	GunBase[] guns;

	private IEnumerator ProgrammWait()
	{
		guns = FindObjectsOfType<GunBase>();
		for (int i = 0; i < guns.Length; i++)
		{
			guns[i].SetShootingPaused(true);
		}

		UIGamePlay.instance.pauseButton.interactable = false;

		Spawner.instance.StopAllCoroutines();

		for (int i = 0; i < placeSpawnZombie.Length; i++)
		{
			Instantiate(prefabZombie, placeSpawnZombie[i].position, Quaternion.identity);
		}
		startCountSpells = UserSaves.instance.GetCountSpells(ID_Spell.TNT);
		UserSaves.instance.OnChangeCountSpells += Instance_OnChangeCountSpells;

		yield return new WaitForSeconds(deleyStartAnim);

		animShowHowDoIt.SetActive(true);
		// Scaled time stops here, until the TNT count drops.
		Time.timeScale = 0;
	}

	void Instance_OnChangeCountSpells(ID_Spell id, int count)
	{
		if (id == ID_Spell.TNT)
		{
			// Only a decrease counts, e.g. starting with 3, a change to 2 finishes the step, while
			// a change to 4 does not.
			if (count < startCountSpells)
			{
				// Stops ProgrammWait if it is still in its delay, so the hint and the time freeze
				// never start.
				StopAllCoroutines();
				StartCoroutine(ProgrammCallBack());
			}
		}
	}

	private IEnumerator ProgrammCallBack()
	{
		// This must come before the WaitForSeconds below, which uses scaled time and would not
		// finish while timeScale is 0.
		Time.timeScale = 1;
		UserSaves.instance.OnChangeCountSpells -= Instance_OnChangeCountSpells;
		yield return new WaitForSeconds(1);
		UIGamePlay.instance.pauseButton.interactable = true;

		Spawner.instance.StartProgrammSpawn();
		for (int i = 0; i < guns.Length; i++)
		{
			guns[i].SetShootingPaused(false);
		}


		StopAllCoroutines();
		CallBackAndDestroy();
	}
}
