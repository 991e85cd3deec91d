using UnityEngine;

/// <summary>
/// Start-up step: picks the language from the system language and loads the word table.
/// </summary>
public class WordsSelectLanguage : MonoBehaviour
{
    public void Init()
    {
        string localization = "EN";
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            localization = "RU";
        }

        Words.WordsTable table = JsonUtility.FromJson<Words.WordsTable>(Resources.Load<TextAsset>("Words").text);
        Words.SetWords(localization, table);
    }
}
