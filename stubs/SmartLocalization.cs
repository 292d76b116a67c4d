// Stand-in for the SmartLocalization library (not served by any registry): one language at a time,
// read from the game's Resources/Localization/<code>.txt (key=value lines) in the build output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace SmartLocalization
{
    public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

    public class LanguageManager : MonoBehaviour
    {
        static LanguageManager instance;
        Dictionary<string, string> texts = new Dictionary<string, string>();

        public event ChangeLanguageEventHandler OnChangeLanguage;

        public static bool HasInstance => instance != null;

        public static LanguageManager Instance
        {
            get
            {
                if (!HasInstance) instance = new GameObject("LanguageManager").AddComponent<LanguageManager>();
                return instance;
            }
        }

        public static void SetDontDestroyOnLoad() => DontDestroyOnLoad(Instance.gameObject);

        public void ChangeLanguage(string languageCode)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", languageCode + ".txt");
            texts = File.ReadLines(file).Select(line => line.Split('=', 2)).Where(pair => pair.Length == 2)
                .ToDictionary(pair => pair[0].Trim(), pair => pair[1].Trim());
            OnChangeLanguage?.Invoke(this);
        }

        public string GetTextValue(string key) => texts.TryGetValue(key, out var text) ? text : null;
    }
}
