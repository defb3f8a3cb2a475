/*
 * Sends the player's feedback text together with the save data as JSON to a configured URL as a
 * form POST. Start wires three buttons: one toggles the window, one uploads and then clears and
 * hides it, one only clears and hides. Every text change is mirrored into descriptionOfSave, which
 * the upload reads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Networking;

public class UIFeedback : MonoBehaviour {

	public Button buttonSwitchFeedback;
	public GameObject windowFeedback;
	public Button buttonSendFeedback;
	public Button buttonCancelSendFeedback;
	public InputField textMessage;
	public string url = "http://feedback.example/test/test.json";
	public string fileName = "test";
	private string descriptionOfSave = " MY BIG PROBLEM";
	void Start () {
		// Running the handler once with an empty string makes the send button start disabled.
		OnTextChanged (string.Empty);
		windowFeedback.SetActive (false);
		buttonSwitchFeedback.onClick.AddListener(() => {
			windowFeedback.SetActive(!windowFeedback.activeInHierarchy);
		});
		buttonSendFeedback.onClick.AddListener(() => {
			// StartCoroutine runs the coroutine up to its first yield at once, so the form is
			// built from the current text before the next line clears it.
			UploadCurrentSaves();
			textMessage.text = null;
			windowFeedback.SetActive (false);
		});
		buttonCancelSendFeedback.onClick.AddListener(() => {
			textMessage.text = null;
			windowFeedback.SetActive (false);
		});
		textMessage.onValueChanged.AddListener(OnTextChanged);
	}
	void OnTextChanged (string str) {
		descriptionOfSave = str;
		buttonSendFeedback.interactable = descriptionOfSave != string.Empty;
	}
	[ContextMenu("UploadCurrentSaves")]
	public void UploadCurrentSaves () {
		StartCoroutine (ProgrammUploadCurrentSaves ());
	}
	IEnumerator ProgrammUploadCurrentSaves () {
		WWWForm form = new WWWForm ();
		form.AddField ("name", fileName);
		form.AddField ("data", " >>>" + descriptionOfSave + "<<< ==== SAVE AS JSON:" + UserSaves.instance.GetSavedDataAsJsonString ());
		UnityWebRequest www = UnityWebRequest.Post (url, form);
		yield return www.SendWebRequest ();
		if (www.isHttpError || www.isNetworkError) {
			Debug.Log (www.error);
		} else {
			Debug.Log ("Saves succesed uploaded");
		}
	}
}
