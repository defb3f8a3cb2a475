/*
 * Holds all languages and a name-keyed dictionary built from the serialized array. Unity does not
 * serialize the dictionary, so UpdateDirectionary must run before lookups and again after the
 * array changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Localization
{
    [Serializable]
    public class LaunguageGroup
    {
        public DataLanguage[] languages;
        public Dictionary<string, DataLanguage> dictionaryLanguages = new Dictionary<string, DataLanguage>();

        public void UpdateDirectionary()
        {
            dictionaryLanguages.Clear();
            
            for (int i = 0; i < languages.Length; i++)
            {
                var needLang = languages[i];
                // For a repeated language name, the first entry is kept and later ones only log an
                // error.
                if (!dictionaryLanguages.ContainsKey(needLang.language))
                    dictionaryLanguages.Add(needLang.language, needLang);
                else
                {
                    Debug.LogError("такой язык уже содержится в словаре");
                }
            }
        }
    }
}
