/*
 * Picks Chinese or English resources from the device's system language. Sprites load from the
 * Language/Chinese or Language/English Resources folder. Text comes from one tab-separated table
 * that is loaded on first use and cached for the rest of the run.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 多语言：按系统语言取中文或英文的图片与文字
/// </summary>
public static class LanguageLocalization
{
    private static Dictionary<string, string[]> _texts;

    public static bool IsChinese
    {
        get
        {
            return Application.systemLanguage == SystemLanguage.Chinese
                || Application.systemLanguage == SystemLanguage.ChineseSimplified
                || Application.systemLanguage == SystemLanguage.ChineseTraditional;
        }
    }

    private static string Folder
    {
        get { return IsChinese ? "Language/Chinese/" : "Language/English/"; }
    }

    public static Sprite GetSprite(string spriteName)
    {
        return Resources.Load<Sprite>(Folder + spriteName);
    }

    //UI 图片，以图片物体的名字取
    public static Sprite GetImg(string imgName)
    {
        return GetSprite(imgName);
    }

    //文字表：每行 键\t中文\t英文
    public static string GetLanguage(string key)
    {
        if (_texts == null)
        {
            _texts = new Dictionary<string, string[]>();
            TextAsset table = Resources.Load<TextAsset>("Language/Language");
            foreach (string line in table.text.Split('\n'))
            {
                // TrimEnd drops a trailing \r from Windows line ends. Rows with fewer than three
                // cells are skipped, and a later row with the same key replaces an earlier one.
                string[] cells = line.TrimEnd('\r').Split('\t');
                if (cells.Length >= 3)
                {
                    _texts[cells[0]] = cells;
                }
            }
        }
        string[] row;
        if (!_texts.TryGetValue(key, out row))
        {
            // An unknown key is returned unchanged, so a missing entry shows its key.
            return key;
        }
        return IsChinese ? row[1] : row[2];
    }
}
