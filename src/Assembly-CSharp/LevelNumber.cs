/*
 * Keeps a Text showing the localized word for "Level" followed by the one-based selected level
 * number, refreshing it when the selected level or the language changes.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LevelNumber : MonoBehaviour
{
    private const string wordID = "Level";
    private Text text;

    void Awake ()
    {
        text = GetComponent<Text>();
        UpdateText();
        UserSaves.instance.OnChangeSelectedLevel += UpdateText;
        LocalizationFacade.OnLanguageChanged += UpdateText;
    }

    private void OnDestroy()
    {
        UserSaves.instance.OnChangeSelectedLevel -= UpdateText;
        LocalizationFacade.OnLanguageChanged -= UpdateText;
    }

    /// <summary>
    /// Uses the index passed by the level event instead of reading it back from UserSaves.
    /// </summary>
    private void UpdateText(int indexLevel)
    {
        text.text = BuildString (indexLevel);
    }

    void UpdateText()
    {
        text.text = BuildString();
    }

    public static string BuildString()
    {
        return BuildString( UserSaves.instance.IndexSelectedLevel);
    }

    /// <summary>
    /// Adds one to the zero-based index, so index 0 displays as 1.
    /// </summary>
    public static string BuildString(int index)
    {
        return $"{LocalizationFacade.GetTextById(wordID)} {(index + 1)}";
    }
}
