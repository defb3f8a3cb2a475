/*
 * Shows the season and level strings, joined by three spaces, in the Text on the same object. It
 * refreshes when the selected season, level or language changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeasonAndLevelNumber : MonoBehaviour {

    private Text text;

    void Awake()
    {
        text = GetComponent<Text>();
        UpdateText();

        UserSaves.instance.OnChangeSelectedSeason += UpdateText;
        UserSaves.instance.OnChangeSelectedLevel += UpdateText;
        LocalizationFacade.OnLanguageChanged += UpdateText;
    }

    /// <summary>
    /// Unsubscribes so the singleton and static events stop calling into a destroyed component.
    /// </summary>
    void OnDestroy(){
        UserSaves.instance.OnChangeSelectedSeason -= UpdateText;
        UserSaves.instance.OnChangeSelectedLevel -= UpdateText;
        LocalizationFacade.OnLanguageChanged -= UpdateText;
    }

    void UpdateText()
    {
        this.text.text = BuildString();
    }

    /// <summary>
    /// Overload that matches the int-taking change events; the index is ignored.
    /// </summary>
    void UpdateText(int index)
    {
        this.text.text = BuildString();
    }

    public static string BuildString() {
        return string.Format("{0}   {1}", SeasonNumber.BuildString(),LevelNumber.BuildString());
    }



}
