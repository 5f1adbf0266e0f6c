namespace ZalsaRix
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Text;

    /// <summary>
    /// The texts of the program in every language, read from Language.txt beside the program: a
    /// header line "key" + the language names, then one line a key, tab separated. The chosen
    /// language is kept in Language.cfg.
    /// </summary>
    public sealed class LanguageConfigurationManager
    {
        private static LanguageConfigurationManager instance;
        private static readonly string folder = AppDomain.CurrentDomain.BaseDirectory;
        private string[] languages;
        private Hashtable texts = new Hashtable();
        private int column = 1;

        private LanguageConfigurationManager()
        {
            string[] lines = File.ReadAllLines(Path.Combine(folder, "Language.txt"), Encoding.UTF8);
            languages = lines[0].Split('\t');
            for (int i = 1; i < lines.Length; i++)
            {
                string[] fields = lines[i].Split('\t');
                texts[fields[0]] = fields;
            }
            string saved = Path.Combine(folder, "Language.cfg");
            if (File.Exists(saved))
            {
                SetLanguage(File.ReadAllText(saved).Trim());
            }
        }

        public static LanguageConfigurationManager GetInstance()
        {
            lock (typeof(LanguageConfigurationManager))
            {
                if (instance == null)
                {
                    instance = new LanguageConfigurationManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// The text of key in the current language, or "" for a key that has none.
        /// </summary>
        public string GetText(string key)
        {
            string[] fields = texts[key] as string[];
            if (fields == null || fields.Length <= column)
            {
                return "";
            }
            return fields[column];
        }

        /// <summary>
        /// Switches to a language of the header line ("en-US", "zh-HK", "jp-JP").
        /// </summary>
        public void SetLanguage(string language)
        {
            int index = Array.IndexOf(languages, language);
            if (index > 0)
            {
                column = index;
            }
        }

        public void SaveLanguage()
        {
            File.WriteAllText(Path.Combine(folder, "Language.cfg"), languages[column]);
        }
    }
}
