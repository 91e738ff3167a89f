/*
 * Keeps a list of censored words and uses it either to test text for any of them or to mask them
 * with asterisks. InitBadWordList sets the list. When it is still null, both checks first call
 * NDataManager's LoadSlangData and read it again, and if it stays null the text is reported clean
 * or returned unchanged.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using System.Collections.Generic;

public class NBadWordManager : MonoBehaviour
{
    /// 单子模式变量
    public static NBadWordManager sm_Instance;

    public IList<string> m_CensoredWords { get; private set; }

    void Awake()
    {
        sm_Instance = this;
    }

    void Start()
    {

    }

    void OnDestroy()
    {
        sm_Instance = null;
    }

    public void InitBadWordList(List<string> censoredWords)
    {
        // Stores the caller's list itself, not a copy.
        m_CensoredWords = censoredWords;
    }

    public bool IsBadWordContain(string text)
    {
        if (m_CensoredWords == null && NDataManager.sm_Instance != null)
            NDataManager.sm_Instance.LoadSlangData();

        if (m_CensoredWords == null)
            return false;
        // An empty entry in the list matches any text, since IndexOf finds an empty string at
        // position 0.
        foreach (string word in m_CensoredWords)
        {
            // Plain substring search that ignores case, like CensorText.
            if (text.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0)
                return true;
        }
        return false;
    }

    public string CensorText(string text)
    {
        if (string.IsNullOrEmpty(text))
            return string.Empty;
        if (m_CensoredWords == null && NDataManager.sm_Instance != null)
            NDataManager.sm_Instance.LoadSlangData();
        if (m_CensoredWords == null)
            return text;
        // Words are applied in list order to the already masked text, and each replacement keeps
        // the length, so "Darn it" with the word darn becomes "**** it".
        var result = text;
        // Each word is escaped before use as a regular expression pattern, so regex
        // metacharacters and spaces in the list match literally.
        foreach (var word in m_CensoredWords)
            result = Regex.Replace(result, Regex.Escape(word), StarCensoredMatch,
                                   RegexOptions.IgnoreCase |
                                   RegexOptions.CultureInvariant |
                                   RegexOptions.IgnorePatternWhitespace
                );
        return result;
    }
    /// <summary>
    /// Captures[0] is the whole match, so the mask has exactly its length.
    /// </summary>
    private static string StarCensoredMatch(Match m)
    {
        var word = m.Captures[0].Value;
        return new string('*', word.Length);
    }

    /// <summary>
    /// Converts a wildcard word to a pattern: * becomes a lazy run of any characters and ? any one
    /// character. Example: "bad*" escapes to bad\* and becomes \bbad.*?\w+, which needs at least
    /// one word character after "bad".
    /// </summary>
    private string ToRegexPattern(string wildcardSearch)
    {
        var regexPattern = Regex.Escape(wildcardSearch);
        regexPattern = regexPattern.Replace(@"\*", ".*?");
        regexPattern = regexPattern.Replace(@"\?", ".");
        if (regexPattern.StartsWith(".*?"))
        {
            regexPattern = regexPattern.Substring(3);
            regexPattern = @"(^\b)*?" + regexPattern;
        }
        regexPattern = @"\b" + regexPattern + @"\w+";
        return regexPattern;
    }
}
