// Stand-in for the SmartLocalization library: texts by key from Resources/Texts.<language>.txt (one key=value a line) beside the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public readonly string languageCode;
        public readonly string englishName;

        public SmartCultureInfo(string languageCode, string englishName)
        {
            this.languageCode = languageCode;
            this.englishName = englishName;
        }

        public override string ToString() { return englishName + " (" + languageCode + ")"; }
    }

    public class LanguageManager
    {
        const string DefaultLanguage = "en";
        static LanguageManager instance;
        readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        public event Action<LanguageManager> OnChangeLanguage;

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageManager();
                    var culture = instance.GetCultureInfo(DefaultLanguage);
                    if (culture != null) instance.Load(culture);
                }
                return instance;
            }
        }

        public static bool HasInstance { get { return instance != null; } }

        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        public SmartCultureInfo GetCultureInfo(string languageCode)
        {
            if (TextsFile(languageCode) == null) return null;
            string name;
            try { name = CultureInfo.GetCultureInfo(languageCode).EnglishName; }
            catch (ArgumentException) { name = languageCode; }
            return new SmartCultureInfo(languageCode, name);
        }

        public void ChangeLanguage(SmartCultureInfo culture)
        {
            Load(culture);
            var handler = OnChangeLanguage;
            if (handler != null) handler(this);
        }

        public string GetTextValue(string key)
        {
            string value;
            return key != null && texts.TryGetValue(key, out value) ? value : null;
        }

        void Load(SmartCultureInfo culture)
        {
            string path = TextsFile(culture.languageCode);
            if (path == null) throw new FileNotFoundException("No texts for language " + culture.languageCode);
            texts.Clear();
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && !line.StartsWith("#")) texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            CurrentlyLoadedCulture = culture;
        }

        // The game's project copies its Resources folder beside the built game.
        static string TextsFile(string languageCode)
        {
            string name = Path.Combine("Resources", "Texts." + languageCode + ".txt");
            string[] folders = { AppDomain.CurrentDomain.BaseDirectory, Path.GetDirectoryName(typeof(LanguageManager).Assembly.Location) };
            foreach (string folder in folders)
            {
                if (string.IsNullOrEmpty(folder)) continue;
                string path = Path.Combine(folder, name);
                if (File.Exists(path)) return path;
            }
            return null;
        }
    }
}
