using System.Collections.Generic;

/// <summary>
/// Localized texts. WordsSelectLanguage picks the language and hands over the word table; until
/// then, and for an unknown key, GetWords returns the key itself.
/// </summary>
public class Words
{
    private static string localization = "EN";
    private static Dictionary<string, string> words = new Dictionary<string, string>();

    /// <summary>
    /// Keeps the texts of the chosen language ("EN" or "RU") from the loaded table.
    /// </summary>
    public static void SetWords(string _localization, WordsTable _table)
    {
        localization = _localization;
        words = new Dictionary<string, string>();
        foreach (WordsItem item in _table.words)
        {
            if (localization == "RU")
            {
                words[item.key] = item.ru;
            }
            else
            {
                words[item.key] = item.en;
            }
        }
    }

    public static string GetWords(string _key)
    {
        string text;
        if (words.TryGetValue(_key, out text))
        {
            return text;
        }
        return _key;
    }

    public static string GetLocalization()
    {
        return localization;
    }

    /// <summary>
    /// Shape of Resources/Words.json. JsonUtility cannot read dictionaries, so the table is a list.
    /// </summary>
    [System.Serializable]
    public class WordsTable
    {
        public List<WordsItem> words;
    }

    [System.Serializable]
    public class WordsItem
    {
        public string key;
        public string en;
        public string ru;
    }
}
