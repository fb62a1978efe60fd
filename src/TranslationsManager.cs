using System.Collections.Generic;
using I2.Loc;
using UnityEngine;


public class TranslationsManager : MonoBehaviour {
    public static TranslationsManager Instance;

    private List<TranslationEntity> lstTranslationEntity = new List<TranslationEntity>();

    public TextAsset Asset_Translations;

    TranslationsController translationsController;

    void Awake()
    {
        Instance = this;
    }

	void Start () {
        readXml();
    }

    void readXml()
    {
        XMLParser parser = new XMLParser();
        XMLNode xml = parser.Parse(Asset_Translations.text);

        XMLNodeList listNodes = xml.GetNodeList("ArrayOfTranslations>0>Translations");

        for (int i = 0; i < listNodes.Count; i++)
        {
            lstTranslationEntity.Add(TranslationEntity.Load(listNodes[i] as XMLNode));
        }

        Debug.LogWarning(lstTranslationEntity.Count);
    }
	
    public string GetTranslationByKey(string key)
    {
        string translation = string.Empty;

        if (translationsController == null)
        {
            translationsController = StationInjector.the.InjectInstance<TranslationsController>();
        }

        if (translationsController != null )
        {
            if (lstTranslationEntity.Count > 0)
            {
                for (int i = 0; i < lstTranslationEntity.Count; i++)
                {
                    if (lstTranslationEntity[i].Key == key)
                    {
#if UNITY_WSA || WINDOWS_UWP
                        translation = lstTranslationEntity[i].EnglishStr;
#else
                        if (translationsController.currentLanguage.languageKey == "cn")
                        {
                            translation = lstTranslationEntity[i].ChineseStr;
                        }
                        else if (translationsController.currentLanguage.languageKey == "zh")
                        {
                            translation = lstTranslationEntity[i].ChineseTraditionalStr;
                        }
                        else if (translationsController.currentLanguage.languageKey == "ja")
                        {
                            translation = lstTranslationEntity[i].JapaneseStr;
                        }
                        else if (translationsController.currentLanguage.languageKey == "ko")
                        {
                            translation = lstTranslationEntity[i].KoreanStr;
                        }
                        else
                        {
                            translation = lstTranslationEntity[i].EnglishStr;
                        }
#endif
                        break;
                    }
                }
            }
        }

        return translation;
    }

}
