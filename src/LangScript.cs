using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts, from the language table in Resources ("lang": a header line of language
/// names, then a key and its text in each language, tab separated). A language the table lacks,
/// or an empty text, falls back to English.
/// </summary>
public static class LangScript
{
    private static Dictionary<string, string> mStrings = new Dictionary<string, string>();

    public static void setLanguage(string lang)
    {
        string[] lines = Resources.Load<TextAsset>("lang").text.Replace("\r", "").Split('\n');
        List<string> languages = new List<string>(lines[0].Split('\t'));
        int column = languages.IndexOf(lang);
        int english = languages.IndexOf("English");
        mStrings.Clear();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].Split('\t');
            if (cells.Length <= english)
            {
                continue;
            }
            bool translated = column > 0 && column < cells.Length && cells[column] != "";
            mStrings[cells[0]] = translated ? cells[column] : cells[english];
        }
    }

    public static string getString(string key)
    {
        string text;
        return mStrings.TryGetValue(key, out text) ? text : key;
    }
}
