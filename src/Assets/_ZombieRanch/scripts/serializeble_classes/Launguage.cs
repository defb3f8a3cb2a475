/*
 * Localization data for one language: a name, an icon and a list of id/text pairs. The arrays
 * overload copies only references, so its entries stay shared with the source. The DataLanguage
 * overload builds fresh entries, though it copies neither the icon nor anything besides language
 * and texts. AddText and RemoveText rebuild the array on every call. FindText and FindID search
 * the entries in order and return the first match. When nothing matches, they log an error and
 * return an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace Localization
{
    [Serializable]
    public class DataLanguage
    {
        public string language;
        public Sprite languageIcon;
        
        /// <summary>
        /// Starting with an empty array lets lookups on a fresh instance run without a null array.
        /// </summary>
        public TranslatableText[] texts = new TranslatableText[0];

        public void Init(string lang, TranslatableText[] _texts)
        {
            language = lang;
            texts = new TranslatableText[_texts.Length];
            // The array is new, but its elements are the same TranslatableText objects as in the
            // source.
            Array.Copy(_texts,texts, _texts.Length);
        }
        
        public void Init(DataLanguage data)
        {
            language = data.language;
            texts = new TranslatableText[data.texts.Length];

            for (int i = 0; i < texts.Length; i++)
            {
                texts[i] = new TranslatableText();
                texts[i].Init(data.texts[i].id, data.texts[i].translatabaleText);
            }
        }

        public void AddText(TranslatableText newText)
        {
            // Duplicate ids are not checked; an added entry simply goes to the end.
            var list = texts.ToList();
            list.Add(newText);
            texts = list.ToArray();
        }
        
        public void RemoveText(TranslatableText newText)
        {
            var list = texts.ToList();
            // Without an Equals override this matches by reference and removes only the first
            // occurrence; an entry that is absent leaves the array unchanged.
            list.Remove(newText);
            texts = list.ToArray();
        }

        public string FindText(string _id)
        {
            string resultString = string.Empty;
            // If ids repeat, the earliest entry wins.
            var text =
                    texts.FirstOrDefault(a => a.id == _id);
            
            if (text != null)
            {
                resultString = text.translatabaleText;
            }
            else
            {
                Debug.LogError($"искомый текст не найдет в файле локализации id = {_id}");
                resultString = string.Empty;
            }
            
            return resultString;
        }
        
        public string FindID(string text)
        {
            string resultString = string.Empty;
            // Reverse lookup by exact text; if texts repeat, the earliest entry's id is returned.
            var txt =
                texts.FirstOrDefault(a => a.translatabaleText == text);

            if (txt != null)
            {
                resultString = txt.id;
            }
            else
            {
                Debug.LogError($"искомый text не найдет в файле локализации  = {text}");
                resultString = string.Empty;
            }

            return resultString;
        }
        
    }


    [Serializable]
    public class TranslatableText
    {
        public string id;
        [Multiline]
        public string translatabaleText;

        public void Init(string _id, string _text)
        {
            translatabaleText = _text;
            id = _id;
        }
    }
}
