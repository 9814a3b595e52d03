using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Localization
{
    /// <summary>
    /// The game's texts by key, read from Resources/Localization/{language}.json (a flat object
    /// of key and text; English where the saved language has no file). "{0}" marks where an
    /// argument goes.
    /// </summary>
    public class LocalizationManager : TSingleton<LocalizationManager>
    {
        readonly Dictionary<string, string> texts;

        public LocalizationManager()
        {
            TextAsset file = Resources.Load<TextAsset>("Localization/" + LoadLanguageSetting());
            if (file == null) file = Resources.Load<TextAsset>("Localization/English");
            texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(file.text);
        }

        /// <summary>The saved language (the device's language until one is chosen); the chat also names a channel after it.</summary>
        public string LoadLanguageSetting()
        {
            return PlayerPrefs.GetString("Language", Application.systemLanguage.ToString());
        }

        /// <summary>The text of a key, or the key itself where there is none.</summary>
        public string GetLocalizedValue(string key)
        {
            string text;
            return texts.TryGetValue(key, out text) ? text : key;
        }

        /// <summary>The text of a key, with the arguments put in where any are given.</summary>
        public string GetLocalizedValue(LocalizationKey key, params object[] args)
        {
            string text = GetLocalizedValue(key.ToString());
            return args == null || args.Length == 0 ? text : string.Format(text, args);
        }
    }
}
