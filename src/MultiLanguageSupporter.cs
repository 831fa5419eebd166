using System;
using System.Collections.Generic;
using UnityEngine;
using AntiCheat = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs;

/// <summary>
/// Gives the game's lines by id in the chosen language. The table is Resources/Language.json, in
/// JsonHelper's "items" form, with a Korean and an English line per id. The choice is kept as
/// "Country" in ObscuredPrefs; "Null" (none chosen yet) reads as Korean.
/// </summary>
public class MultiLanguageSupporter : Singleton<MultiLanguageSupporter>
{
    [Serializable]
    public class LanguageText
    {
        public string id;
        public string korean;
        public string english;
    }

    private Dictionary<string, LanguageText> texts;

    /// <summary>
    /// Other objects ask for lines in their own Awake, so the table is read on the first request.
    /// </summary>
    private void LoadTexts()
    {
        texts = new Dictionary<string, LanguageText>();
        TextAsset textAsset = Resources.Load<TextAsset>("Language");
        if (textAsset == null)
        {
            Debug.Log("MultiLanguageSupporter: Resources/Language not found");
            return;
        }
        foreach (LanguageText languageText in JsonHelper.FromJson<LanguageText>(textAsset.text))
        {
            texts[languageText.id] = languageText;
        }
    }

    /// <summary>
    /// Read from the prefs on every call, so a reset (SaveMgr.TestInit) is followed at once.
    /// </summary>
    private Country GetCountry()
    {
        string country = AntiCheat.GetString("Country", "Null");
        if (Enum.IsDefined(typeof(Country), country))
        {
            return (Country)Enum.Parse(typeof(Country), country);
        }
        return Country.Korean;
    }

    public string GetText(string id)
    {
        if (texts == null)
        {
            LoadTexts();
        }

        LanguageText languageText;
        if (id == null || !texts.TryGetValue(id, out languageText))
        {
            // An unknown id shows as itself, so the gap is visible on screen.
            Debug.Log("MultiLanguageSupporter: no text for id " + id);
            return id;
        }

        // Languages without their own line fall back to English.
        return GetCountry() == Country.Korean ? languageText.korean : languageText.english;
    }

    /// <summary>
    /// Texts already on screen stay as they are; later GetText calls use the new language.
    /// </summary>
    public void ChangeCountry(Country country)
    {
        AntiCheat.SetString("Country", country.ToString());
        AntiCheat.Save();
    }
}
