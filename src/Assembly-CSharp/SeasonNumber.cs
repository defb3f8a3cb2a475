/*
 * Keeps a Text showing the localized word for "Season" and a one-based season number, refreshed
 * when the selected season or the language changes; UpdateText(int) is public so other code can
 * show a season other than the selected one.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public sealed class SeasonNumber : MonoBehaviour
{
    const string wordID = "Season";
    Text text;

    void Awake ()
    {
        text = GetComponent<Text>();
        UpdateText();
        UserSaves.instance.OnChangeSelectedSeason += UpdateText;
        LocalizationFacade.OnLanguageChanged+= UpdateText;
    }

    void OnDestroy()
    {
        UserSaves.instance.OnChangeSelectedSeason -= UpdateText; ;
        LocalizationFacade.OnLanguageChanged -= UpdateText;
    }

    private void UpdateText()
    {
        text.text = BuildString(); 
    }
    public void UpdateText(int indexSeason)
    {
        text.text = BuildString(indexSeason);
    }

    public static string BuildString()
    {
        return BuildString(UserSaves.instance.IndexSelectedSeason);
    }

    public static string BuildString(int index)
    {
        // Index 2 renders as the word, a space, and 3.
        return LocalizationFacade.GetTextById(wordID) + " " + (index + 1);
    }
}
