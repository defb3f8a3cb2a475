/*
 * Loads the localization data asset from Resources on first use and passes text lookups and
 * language switching to it. Changing the language raises OnLanguageChanged. A new subscriber is
 * also called once when it subscribes, so it can apply the current language at once.
 */
using Localization;
using UnityEngine;
public static class LocalizationFacade
{
	private const string pathToPrefab = "LocalizationData";

    private static LocalizationDataBase s_FileLocalization;

    public static event UnityEngine.Events.UnityAction OnLanguageChanged
    {
        add
        {
            s_OnLanguageChanged += value;
            // The immediate call lets a subscriber set its text without waiting for a language
            // change.
            value?.Invoke();
        }
        remove
        {
            s_OnLanguageChanged -= value;
        }
    }
    public static LocalizationDataBase currentFile
    {
        get
        {
            // Loaded lazily. If loading fails, the field stays null, an error is logged and the
            // load is tried again on the next access.
            if (s_FileLocalization == null)
            {
                s_FileLocalization = Resources.Load<LocalizationDataBase>(pathToPrefab);
            }
            if (s_FileLocalization == null)
            {
                Debug.LogError("не удалось загрузить файл локализации");
            }

            return s_FileLocalization;
        }
    }

    public static Sprite CurrentLanguageIcon
	{
		get
		{
			return currentFile.currentLanguageIcon;
		}
	}
	public static string CurrentLanguageName
	{
		get
		{
			return currentFile.CurrentLanguageName;
        }
	}

    /// <summary>
    /// The public event's accessors store their handlers here. NextLanguage and PreviousLanguage
    /// invoke it after changing the language.
    /// </summary>
    private static event UnityEngine.Events.UnityAction s_OnLanguageChanged;

    public static void NextLanguage()
    {
        currentFile.NextLanguage();
        if (s_OnLanguageChanged != null)
        {
            s_OnLanguageChanged();
        }
	}

	public static void PreviousLanguage()
	{
		currentFile.PreviousLanguage();
        if (s_OnLanguageChanged != null)
        {
            s_OnLanguageChanged();
        }
    }

	/// <summary>
	/// Вернуть все id для текста на выбранном языке;
	/// </summary>
	public static string[] GetAvailableIDS()
	{
		return currentFile.allIDS.ToArray();
	}

	public static string GetTextById(string targetId)
	{
		return currentFile.FindText(targetId);
	}

    public static string GetIdByText(string text)
    {
        return currentFile.FindID(text);
    }
}
