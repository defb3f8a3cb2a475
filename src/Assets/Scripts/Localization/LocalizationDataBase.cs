/*
 * Stores the localized languages in a ScriptableObject asset and answers text lookups for the
 * current language, whose name is kept in UserSaves rather than in the asset. Every lookup goes
 * through TryGetDataLanguage, which uses the dictionary exposed by languagesGroup and falls back
 * to another entry when the current name is missing. NextLanguage and PreviousLanguage step
 * through the languages array by index and only assign CurrentLanguageName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace Localization
{
    [CreateAssetMenu(fileName = "Localization", menuName = "Localization")]
    public class LocalizationDataBase : ScriptableObject
    {
        public LaunguageGroup languagesGroup;

        public List<string> allIDS = new List<string>();

        private string currentLanguageName;

        public string CurrentLanguageName
        {
            // Reads and writes UserSaves.instance, so that singleton must exist before any lookup
            // or language switch.
            get { return UserSaves.instance.CurrentLanguage; }
            set { UserSaves.instance.CurrentLanguage = value; }
        }

        public Sprite currentLanguageIcon
        {
            get
            {
                DataLanguage dataLanguage;
                if (TryGetDataLanguage(out dataLanguage))
                    return dataLanguage.languageIcon;

                return null;
            }
        }

        private Dictionary<string, DataLanguage> dictionaryLanguages
        {
            get { return languagesGroup.dictionaryLanguages; }
        }

        private void OnEnable()
        {
            // Runs on both OnEnable and Reset, so languagesGroup.UpdateDirectionary is called when
            // the asset loads and when it is reset in the editor, before lookups use
            // dictionaryLanguages.
            UpdateDirectionary();
        }

        void Reset()
        {
            UpdateDirectionary();
        }

        public void UpdateDirectionary()
        {
            //обновляем наш словарь текущего языка
            languagesGroup.UpdateDirectionary();
        }

        public string FindText(string id)
        {
            DataLanguage dataLanguage;
            if (TryGetDataLanguage(out dataLanguage))
                return dataLanguage.FindText(id);

            // Returns an empty string when no language is available; TryGetDataLanguage has
            // already logged errors by then.
            return string.Empty;
        }

        public string FindID(string text)
        {
            DataLanguage dataLanguage;
            if (TryGetDataLanguage(out dataLanguage))
                return dataLanguage.FindID(text);

            return string.Empty;
        }

        /// <summary>
        /// An exact match on the saved name wins. Otherwise the first value the dictionary
        /// enumerates is used and a warning is logged. The result is false only when the dictionary
        /// is empty.
        /// </summary>
        private bool TryGetDataLanguage(out DataLanguage _dataLanguage)
        {
            _dataLanguage = null;
            if (dictionaryLanguages.TryGetValue(CurrentLanguageName, out _dataLanguage))
                return true;

            if (dictionaryLanguages.Count > 0)
            {
                _dataLanguage = dictionaryLanguages.Values.ElementAt(0);
                Debug.LogWarning("В списке поддерживаемых языков нет текущего языка системы, поэтому применяем первый дефолтный язык (первый в списке)");
                return true;
            }
            Debug.LogError("нет языков локализации");
            Debug.LogError("нет подходящего текста локализации");

            return false;
        }

        public void NextLanguage()
        {
            int indexCurrent = GetCurrentLanguageIndex();
            if (indexCurrent >=0) //значит язык найден
            {
                var languages = languagesGroup.languages;
                if (languages != null)
                {
                    var indexNext = indexCurrent + 1;
                    // Wraps forward: with three languages, index 2 moves to 0.
                    if (indexNext >= languages.Length)
                        indexNext = 0;
                    CurrentLanguageName = languages[indexNext].language;
                }
            }
            else
            {
                // When the saved name matches no entry, both directions reset to the first entry
                // instead of stepping.
                if (languagesGroup.languages.Length > 0)
                {
                    CurrentLanguageName = languagesGroup.languages[0].language;
                }
            }
        }

        public void PreviousLanguage()
        {
            int indexCurrent = GetCurrentLanguageIndex();
            if (indexCurrent >= 0) //значит язык найден
            {
                var languages = languagesGroup.languages;
                if(languages != null)
                {
                    var indexNext = indexCurrent - 1;
                    // Wraps backward: with three languages, index 0 moves to 2.
                    if (indexNext < 0)
                        indexNext = languages.Length-1;
                    CurrentLanguageName = languages[indexNext].language;
                }
            }
            else
            {
                if (languagesGroup.languages.Length > 0)
                {
                    CurrentLanguageName = languagesGroup.languages[0].language;
                }
            }
        }

        private int GetCurrentLanguageIndex()
        {
            var languages = languagesGroup.languages;
            if (languages != null)
            {
                for (int i = 0; i < languages.Length; i++)
                {
                    var language = languages[i].language;
                    // Ordinal comparison is case-sensitive, so "en" does not match "EN". The -1
                    // below covers both no match and a null array.
                    if (language.Equals(CurrentLanguageName, StringComparison.Ordinal))
                        return i;
                }
            }
            return -1;
        }
    }
}
