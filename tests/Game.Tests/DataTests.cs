/*
 * Tests that load the first scene and check the game's data layer. They cover which language I2
 * Localization picks from the device language and from ChangeLanguageByKey, and what
 * TranslationsManager returns. They also check how ConfsManager and ItemEntityManager look up
 * rows, and that numbers read the same under a comma-decimal culture. Device settings and prefs
 * are set before Load so the loaded scene sees them.
 */
using System.Linq;
using I2.Loc;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
    [Fact]
    public void LanguageComesFromTheSystemUntilOneIsChosenAndSaved()
    {
        // ChineseSimplified gives the "cn" code, while plain Chinese in the next test gives "zh".
        EngineHost.SetDevice(1920, 1080, language: SystemLanguage.ChineseSimplified);
        Load(GameScenes.FirstScene, 0.5f);
        var translations = StationInjector.the.InjectInstance<TranslationsController>();
        Assert.Equal("cn", LocalizationManager.CurrentLanguageCode);
        Assert.Equal(3, translations.ListLanguages.Count);
        Assert.Equal("重新开始", ScriptLocalization.Get("TAVERN/ui_reset"));

        translations.ChangeLanguageByKey("zh");
        Assert.Equal("重新開始", ScriptLocalization.Get("TAVERN/ui_reset"));
        // The choice is written to PlayerPrefs under SELECTED_LANGUAGE, and the injector hands out
        // the very GameLanguage object that is now current.
        Assert.Equal("zh", PlayerPrefs.GetString(TranslationsController.SELECTED_LANGUAGE));
        Assert.Same(translations.currentLanguage, StationInjector.the.InjectInstance<GameLanguage>());

        // A key that is not a listed language ends on "en", not on the previous "zh".
        translations.ChangeLanguageByKey("ja");
        Assert.Equal("en", LocalizationManager.CurrentLanguageCode);
    }

    [Fact]
    public void UnknownSystemLanguageFallsBackToEnglishAndChineseToChinese()
    {
        EngineHost.SetDevice(1920, 1080, language: SystemLanguage.French);
        Load(GameScenes.FirstScene, 0.2f);
        Assert.Equal("en", LocalizationManager.CurrentLanguageCode);
        // systemLanguageNotFound records that the English fallback was taken.
        Assert.True(StationInjector.the.InjectInstance<TranslationsController>().systemLanguageNotFound);

        // Clears every pref so the second load starts from an empty save and nothing stored by the
        // first load decides the language.
        PlayerPrefs.DeleteAll();
        EngineHost.SetDevice(1920, 1080, language: SystemLanguage.Chinese);
        Load(GameScenes.FirstScene, 0.2f);
        Assert.Equal("zh", LocalizationManager.CurrentLanguageCode);
    }

    [Fact]
    public void TranslationTableGivesTheCurrentLanguageAndEnglishOtherwise()
    {
        // No device language is set here, and the table answers in English until a language is
        // chosen.
        Load(GameScenes.FirstScene, 0.5f);
        TranslationsManager table = TranslationsManager.Instance;
        var translations = StationInjector.the.InjectInstance<TranslationsController>();
        Assert.Equal("Free gems", table.GetTranslationByKey("UI/FREEDIAMOND"));
        translations.ChangeLanguageByKey("cn");
        Assert.Equal("免费钻石", table.GetTranslationByKey("UI/FREEDIAMOND"));
        translations.ChangeLanguageByKey("zh");
        Assert.Equal("免費鑽石", table.GetTranslationByKey("UI/FREEDIAMOND"));
        // A key absent from the table gives an empty string rather than null or the key itself.
        Assert.Equal(string.Empty, table.GetTranslationByKey("UI/MISSING"));
    }

    [Fact]
    public void ConfigurationTablesAnswerByLevelFactionAndWallLevel()
    {
        Load(GameScenes.FirstScene, 0.5f);
        ConfsManager confs = ConfsManager.Instance;

        // Only the fifth argument differs between the first two lookups: true gives the hero row
        // with its right-side health bar position, false the Legionary. A first argument of 2
        // finds no row.
        SoldierUnit hero = confs.GetSoldiersUnit(1, 0, 0, 1, true).Single();
        Assert.Equal(new Vector3(1, 3, 0), hero.healthBarPos_right);
        Assert.Equal("Legionary", confs.GetSoldiersUnit(1, 0, 0, 1, false).Single().name);
        Assert.Empty(confs.GetSoldiersUnit(2, 0, 0, 1, false));

        Assert.Equal("WallArcher2", confs.GetWallArcher(true, 2).name);
        Assert.Null(confs.GetWallArcher(false, 2));

        // GetBarrackByWallLevel reads the saved wall level and matches a range row: 10 falls in
        // "10-29", while 1000 lies in no range and gives null.
        PlayerPrefsController.WallLvl = 10;
        Assert.Equal("10-29", confs.GetBarrackByWallLevel().wallLevel);
        PlayerPrefsController.WallLvl = 1000;
        Assert.Null(confs.GetBarrackByWallLevel());

        // Wall rows depend on both number and faction: 12 with Human finds Wall2 turned 90 degrees
        // on y, 5 with Iberian finds none, and enemy walls come from a separate lookup.
        WallEntity wall = confs.GetWallEntity(12, Faction.Human);
        Assert.Equal("Walls/Wall2", wall.prefab);
        Assert.Equal(new Vector3(0, 90, 0), wall.rotation);
        Assert.Null(confs.GetWallEntity(5, Faction.Iberian));
        Assert.Equal("Walls/GallicWall1", confs.GetWallEntityEnemy(1, Faction.Gallic).prefab);
    }

    [Fact]
    public void DataReadsTheSameOnADeviceWithACommaDecimalSeparator()
    {
        System.Globalization.CultureInfo device = System.Globalization.CultureInfo.CurrentCulture;
        // de-DE uses a comma for decimals and a dot for thousands, so text "1.2" parsed with the
        // current culture would come out as 12; the asserts expect 1.2, 2.5 and 0.99.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        // The finally block puts the original culture back even when an assert fails, so later
        // tests do not run under de-DE.
        try
        {
            Load(GameScenes.FirstScene, 0.5f);
            SoldierUnit warrior = ConfsManager.Instance.GetSoldiersUnit(1, 2, 0, 1, false).Single();
            Assert.Equal((1.2f, new Vector3(0, 2.5f, 0)), (warrior.scale, warrior.healthBarPos));
            Assert.Equal(0.99f, IAPManager.Instance.GetStoreGems()[0].price);
        }
        finally { System.Globalization.CultureInfo.CurrentCulture = device; }
    }

    [Fact]
    public void ItemCatalogueFindsItemsAndTheirTypes()
    {
        Load(GameScenes.FirstScene, 0.5f);
        ItemEntityManager items = ItemEntityManager.Instance;
        // Items are found by numeric id; an unknown id such as 99 gives null.
        Assert.Equal(Items.Hero, items.GetItemEntity(3).type);
        Assert.Equal(Items.BronzeCard, items.GetItemEntity(5).type);
        Assert.Equal("Gold card", items.GetItemEntity(7).name);
        Assert.Null(items.GetItemEntity(99));
    }
}
