/*
 * Shows the saved resurrection count and redraws it whenever UserSaves raises
 * OnResurrectionChanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextResurrectionCounter : MonoBehaviour {

    public Text text;

    void OnDestroy()
    {
        UserSaves.instance.OnResurrectionChanged -= OnCountChanged;
    }

    void Start()
    {
        // Draws once at start, since the event reports only later changes.
        UpdateCount();
        UserSaves.instance.OnResurrectionChanged += OnCountChanged;
    }

    void OnCountChanged()
    {
        UpdateCount();
    }

    void UpdateCount()
    {
        this.text.text = UserSaves.instance.CountResurrection.ToString();
    }
}
