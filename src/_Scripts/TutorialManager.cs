/*
 * Runs a saved, step-by-step tutorial: TutorialManager goes through the steps array in order, and
 * each TutorialStep spawns a task prefab whose callback writes completion into UserSaves by step
 * id. Progress lives only in UserSaves, so on restart play resumes from the nearest main step at
 * or before the first unfinished one. The girl-talk window is shared across consecutive steps.
 * Quitting the app marks every step complete and sets AllTutorialsCompleted, so later sessions
 * destroy the manager at Start.
 */
using System;
using System.Collections;
using UnityEngine;

public class TutorialManager : MonoBehaviour {

	public TutorialStep[] steps;
	private UIWindowGirlTalk windowGirlTalk;


	static UserSaves userSaves {
		get {
			return UserSaves.instance;
		}
	}
	
	void Start () {
		if (!userSaves.GetAbstractStringState("AllTutorialsCompleted")) {
			StartCoroutine(ProgrammTutorial());
		} else {
			Destroy(gameObject);
		}
	}

	void OnApplicationQuit () {
		SetAllTuturialsAsCompleted ();
	}

	IEnumerator ProgrammTutorial () {
		int indexCurrentStep = -1;
		for (int i = 0; i < steps.Length; i++) {
			if (!steps[i].isCompleted) {
				indexCurrentStep = i;
				break;
			}
		}

		// Example: main steps at 0 and 3, first unfinished at 4; the backward scan stops at 3, and
		// steps 3 onward are reset in the save and replayed. With no main step at or before it,
		// the index stays 0.
		if (indexCurrentStep != -1) {
			// Находим инджекс последнего начала. Это нам нужно для того, что бы сбросить
			// все обучения вплоть до начала их
			int indexCurrentMainStep = 0;
			for (int i = indexCurrentStep; i >= 0; i--) {
				if (steps[i].isMainStep) {
					indexCurrentMainStep = i;
					break;
				}
			}
			for (int i = indexCurrentMainStep; i < steps.Length; i++) {
				userSaves.SetTutorialAsNotCompleted(steps[i].id);
			}

			
			for (int i = indexCurrentMainStep; i < steps.Length; i++) {
				// step is a copy of the struct; InstanceTask leaves the wait flag set on this
				// copy, so ReadyForStart turns false and the task is spawned once, while the loop
				// ends only when the save reports the id completed.
				TutorialStep step = steps[i];
				
				if (windowGirlTalk != null) {
					// The shared window is dropped when the next step has no message or targets
					// another level; otherwise it is reused and moved to the camera.
					if (step.message == string.Empty || step.targetLevel != userSaves.IndexSelectedLevel) {
						Destroy(windowGirlTalk.gameObject);
					}
					
				}
				
				while (!step.isCompleted) {
					if (step.ReadyForStart) {
						step.InstanceTask ();
						
						if (step.message != string.Empty) {
							if (windowGirlTalk == null) {
								GameObject window = UIFactory.MakeWindow(ID_Window.UIWindowGirlTalk);
								windowGirlTalk = window.GetComponent<UIWindowGirlTalk>();
							} else {
								windowGirlTalk.MoveToCam();
							}
							windowGirlTalk.SetText(LocalizationFacade.GetTextById(step.messageTranslatableId));
						}
					}
					// Level and game mode can change at any time, so readiness is re-checked once
					// per frame until the step completes.
					yield return new WaitForEndOfFrame();
				}
			}
			if (windowGirlTalk != null) {
				Destroy(windowGirlTalk.gameObject);
			}
			Debug.Log ("All tutorials was completed");
			userSaves.SetAbstractStringState(true, "AllTutorialsCompleted");
			Resources.UnloadUnusedAssets();
		} else {
			Destroy(gameObject);
		}
	}
	[ContextMenu("SetIdSByIndex")]
	void SetIdSByIndex () {
		for (int i = 0; i < steps.Length; i++) {
			steps[i].id = i;
		}
	}
	[ContextMenu("Complete All tutorials")]
	void SetAllTuturialsAsCompleted () {
		for (int i = 0; i < steps.Length; i++) {
			if (!userSaves.IsTutorialCompleted(steps[i].id)) {
				userSaves.SetTutorialAsCompleted(steps[i].id);
			}
			// These grants sit inside the loop, guarded by the -1 check, so with an empty steps
			// array no spells are granted and only the flag below is set.
			if (userSaves.GetSpellUpgrade(ID_Spell.TNT) == -1) {
				userSaves.UpgradeSpell(ID_Spell.TNT);
				userSaves.AddCountSpell(ID_Spell.TNT, 5);
			}
			if (userSaves.GetSpellUpgrade(ID_Spell.FireJar) == -1) {
				userSaves.UpgradeSpell(ID_Spell.FireJar);
			}
		}
		if (!userSaves.GetAbstractStringState ("AllTutorialsCompleted")) {
			userSaves.SetAbstractStringState (true, "AllTutorialsCompleted");
		}
		Debug.Log ("Все шаги обучения помечены как пройденные так как игрок свернул игру");
	}
}
[Serializable]
public struct TutorialStep {
	public string message;
	public string messageTranslatableId;
	public string pathToPrefabOfTask;
	public GameObject prefabTask { 
		get {
			return Resources.Load<GameObject> (pathToPrefabOfTask);
		}
	}
	public int id;
	public int targetLevel;

	public bool showInGamePlay;
	public bool isMainStep;
	bool isWaitCompleteTask;

	public bool isCompleted {
		get {
			return userSaves.IsTutorialCompleted (id);
		}
	}

	public bool ReadyForStart {
		get {
			return
				targetLevel == userSaves.IndexSelectedLevel
					&& isWaitCompleteTask == false
					&& isTargetGameState;
		}
	}

	/// <summary>
	/// Gameplay steps need a level that is neither the meta game nor still starting; all other
	/// steps need the meta game.
	/// </summary>
	bool isTargetGameState 
	{
		get {
			if (showInGamePlay) {
				return gamePlayManager.IsMetaGame == false 
					&& gamePlayManager.IsStartingGame == false;
			} else {
				return gamePlayManager.IsMetaGame;
			}
		}
	}


	static UserSaves userSaves {
		get {
			return UserSaves.instance;
		}
	}

	static GamePlayManager gamePlayManager {
		get {
			return GamePlayManager.instance;
		}
	}

	// Запускаем таск
	public void InstanceTask () {
		isWaitCompleteTask = true;
		GameObject task = GameObject.Instantiate (prefabTask);
		TutorialTaskBase taskComponent = task.GetComponent<TutorialTaskBase> ();
		// The handler is bound to a boxed copy of this struct, so completion reaches the loop
		// through the id saved in UserSaves, which isCompleted reads.
		taskComponent.OnCallBack += OnTaskCompleted;
	}

	// Этот метод вызываеться когда Таск заканчивает свою работу
	void OnTaskCompleted()
	{
		userSaves.SetTutorialAsCompleted(id);
		isWaitCompleteTask = false;
	}
}
