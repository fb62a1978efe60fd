using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class TranslationsController : MonoBehaviour
{
    public GameLanguage currentLanguage;
    public GameLanguage[] languagesAndroid;
    public GameLanguage[] languagesIOS;
    public List<GameLanguage> ListLanguages = new List<GameLanguage>();
    [HideInInspector]
    public GameLanguage[] languages;
    [HideInInspector]
    public Boolean systemLanguageNotFound;

    public Dictionary<String, GameLanguage> languageKeyTable;
    public Dictionary<SystemLanguage, GameLanguage> systemLanguageTable;
    public const string SELECTED_LANGUAGE = "selectedLanguage";

    private void Awake()
    {
        languages = languagesAndroid;
        initLanguages();
        SetupLanguageTables();

        if (PlayerPrefs.HasKey(SELECTED_LANGUAGE))
        {
            Debug.Log("HasKey:SelectedLanguage");
            currentLanguage = GetLanguageFromKey(PlayerPrefs.GetString(SELECTED_LANGUAGE, "en"));
        }
        else
        {
            Debug.Log("GetLanguageFromSystem");
            currentLanguage = GetLanguageFromSystem(Application.systemLanguage);
        }
        ChangeLanguageByKey(currentLanguage.languageKey);
        StationInjector.the.SetObject<GameLanguage>(currentLanguage);

#if UNITY_WSA || WINDOWS_UWP
		LocalizationManager.CurrentLanguageCode = "en";
#else
        LocalizationManager.CurrentLanguageCode = currentLanguage.languageKey;
#endif

        DontDestroyOnLoad(this.gameObject);

        StationInjector.the.SetObject<TranslationsController>(this);
    }

    private void initLanguages()
    {
        ListLanguages.Clear();
        if (languages != null && languages.Length > 0)
        {
            for (int i = 0; i < languages.Length; i++)
            {
                if (languages[i].languageKey.Equals("en") 
                    || languages[i].languageKey.Equals("zh") 
                    || languages[i].languageKey.Equals("cn"))
                {
                    ListLanguages.Add(languages[i]);
                }
            }
        }
    }

    private void SetupLanguageTables()
    {
        languageKeyTable = new Dictionary<String, GameLanguage>();
        systemLanguageTable = new Dictionary<SystemLanguage, GameLanguage>();
        for (var i = 0; i < ListLanguages.Count; i++)
            {
                AddLanguage(ListLanguages[i]);
            }
    }

    private void AddLanguage(GameLanguage language)
    {
        languageKeyTable[language.languageKey] = language;
        systemLanguageTable[language.systemLanguage] = language;
    }

    private GameLanguage GetLanguageFromKey(string key)
    {
        if (languageKeyTable.ContainsKey(key))
        {
            return languageKeyTable[key];
        }
        else
        {
            return systemLanguageTable[SystemLanguage.English]; // default to English if not found
        }
    }

    private GameLanguage GetLanguageFromSystem(SystemLanguage systemLanguage)
    {
        Debug.LogError("Current language:" + systemLanguage.ToString());
        if (systemLanguage == SystemLanguage.Unknown || !systemLanguageTable.ContainsKey(systemLanguage))
        {
            if (systemLanguage == SystemLanguage.Chinese || systemLanguage == SystemLanguage.ChineseSimplified)
            {
                return systemLanguageTable[SystemLanguage.Chinese];
            }
            else
            {
                systemLanguageNotFound = true;
                return systemLanguageTable[SystemLanguage.English];
            }
        }
        else
        {
            return systemLanguageTable[systemLanguage];
        }
    }

    public void ChangeLanguageByKey(string languageKey)
    {
        currentLanguage = GetLanguageFromKey(languageKey);
#if UNITY_WSA || WINDOWS_UWP
		LocalizationManager.CurrentLanguageCode = "en";
#else
        LocalizationManager.CurrentLanguageCode = currentLanguage.languageKey;
#endif
        StationInjector.the.SetObject<GameLanguage>(currentLanguage);

        PlayerPrefs.SetString(SELECTED_LANGUAGE, currentLanguage.languageKey);
        PlayerPrefs.Save();
    }

    public static void CreateLanguageSelectionInstance()
    {

    }
}
