/*
 * Editor-only test helper whose context-menu commands start coroutines that POST form data with
 * UnityWebRequest. One command sends the fields configured in the inspector. Another sends the
 * live save as JSON prefixed by a description. Results are only logged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class tester : MonoBehaviour
{
    [System.Serializable]
    public struct FieldOfRequest
    {
        public string name;
        public string value;
    }

    [System.Serializable]
    public struct WWWFormBuilder
    {
        public string url;
        public FieldOfRequest[] fields;
       
        /// <summary>
        /// Adds each configured name/value pair in order and returns an unsent POST request, which
        /// the caller must send.
        /// </summary>
        public UnityWebRequest CreateRequest()
        {
            WWWForm form = new WWWForm();
            for (int i = 0; i < fields.Length; i++)
            {
                form.AddField(fields[i].name, fields[i].value);
            }
            return UnityWebRequest.Post(url, form);
        }

    }

    public WWWFormBuilder wwwFormForTest;
    public string url = "http://uploads.example/test/test.json";
    public string fileName= "test";
    public string descriptionOfSave = " MY BIG PROBLEM";

    [ContextMenu("DownloadDataFrom")]
    public void DownloadDataFrom()
    {
        // Download only waits for the end of the frame; it fetches nothing.
        StartCoroutine(Download());
    }

    [ContextMenu("UploadDataTo")]
    public void UploadDataTo()
    {
        StartCoroutine(UploadTestData());
    }

    [ContextMenu("UploadCurrentSaves")]
    public void UploadCurrentSaves()
    {
        StartCoroutine(ProgrammUploadCurrentSaves());
    }

    IEnumerator Download()
    {
        yield return new WaitForEndOfFrame();
    }

    IEnumerator ProgrammUploadCurrentSaves()
    {
        WWWForm form = new WWWForm();

        form.AddField("name", fileName);
        // The note and the save JSON travel together in one "data" field, separated by a fixed
        // marker.
        form.AddField("data", (descriptionOfSave +" ==== SAVE AS JSON:"+ UserSaves.instance.GetSavedDataAsJsonString()));

        UnityWebRequest www = UnityWebRequest.Post(url, form);

        yield return www.SendWebRequest();

        // HTTP error statuses and transport failures both end up in the same log branch.
        if (www.isHttpError || www.isNetworkError)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("Uploaded");
        }
    }


    IEnumerator UploadTestData()
    {
        UnityWebRequest www = wwwFormForTest.CreateRequest();

        yield return www.SendWebRequest();

        if (www.isHttpError || www.isNetworkError)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("Uploaded");
        }
    }
}
