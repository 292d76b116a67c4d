/*
 * Covers saved progress, language selection, menu buttons, ads and comics across the menu and
 * stage scenes. Tests seed PlayerPrefs through the second callback of Stage or Menu, then check
 * GameManager's loaded arrays, LanguageManager texts, toggle and button state, and which scene is
 * active. The counters InterstitialAd.requests and InterstitialAd.shows and the flags
 * Host.openedUrl and Host.quitAsked record side effects for the assertions.
 */
using GoogleMobileAds.Api;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static RunnerStage;
using static Scenes;

public class ProgressTests
{
    [Fact]
    public void StartLoadsSavedProgressIntoOneSurvivingGameManagerAndRequestsAnAd()
    {
        Stage(false, () => { PlayerPrefs.SetInt("StageScore0", 2); PlayerPrefs.SetInt("StageOrbs0", 150); });
        var game = GameManager.instance;

        // A saved score of 2 for stage 0 gives {2, 0, -1}: stage 1 unlocks after a scored stage,
        // and stage 2 stays locked. The total is 2 stars, the language defaults to English, and
        // one ad has been requested.
        Assert.Equal(new[] { 2, 0, -1 }, game.stagesScores);
        Assert.Equal(2, game.totalStars);
        Assert.Equal(150, game.stagesOrbs[0]);
        Assert.Equal("English", game.currentLanguage);
        Assert.Equal(1, InterstitialAd.requests);

        SceneManager.LoadScene(Name);
        Host.Frame();
        Assert.Same(game, GameManager.instance);
        Assert.Single(Host.Objects<GameManager>());

        // A menu scene that brings its own GameManager keeps the original instance. Only one
        // remains, and no second ad request is made.
        Host.Load("Menu", () => { var copy = Add<GameManager>("GameManager"); copy.stagesScores = copy.stagesOrbs = new int[3]; });
        Host.Frame();
        Assert.Same(game, GameManager.instance);
        Assert.Single(Host.Objects<GameManager>());
        Assert.Equal(1, InterstitialAd.requests);
    }

    [Fact]
    public void AStageWithoutASavedScoreUnlocksOnlyAsTheFirstOrAfterAScoredOne()
    {
        Stage(false, () => PlayerPrefs.SetInt("StageScore1", 3));

        // Only stage 1 is scored (3). Stage 0 unlocks as the first stage and stage 2 unlocks after
        // the scored one, giving {0, 3, 0}.
        Assert.Equal(new[] { 0, 3, 0 }, GameManager.instance.stagesScores);
        Assert.Equal(3, GameManager.instance.totalStars);
    }

    /// <summary>
    /// A valid saved language wins over the device language. An unknown saved value falls back to
    /// English even on a Portuguese device. With nothing saved, only a Portuguese device gives
    /// Português, and any other device gives English.
    /// </summary>
    [Theory]
    [InlineData("Español", SystemLanguage.English, "Español", "Jugar")]
    [InlineData("Klingon", SystemLanguage.Portuguese, "English", "Play")]
    [InlineData(null, SystemLanguage.Portuguese, "Português", "Jogar")]
    [InlineData(null, SystemLanguage.French, "English", "Play")]
    public void TheLanguageIsTheSavedOneElsePortugueseForAPortugueseDevice(string saved, SystemLanguage device, string language, string text)
    {
        Menu(() => { }, () =>
        {
            if (saved != null) PlayerPrefs.SetString("Language", saved);
            Host.SetDeviceLanguage(device);
        });

        Assert.Equal(language, GameManager.instance.currentLanguage);
        Assert.Equal(text, LanguageManager.Instance.GetTextValue("Menu.Play"));
    }

    /// <summary>
    /// Puts the language button on the same object as its value label and links the two.
    /// </summary>
    static ChangeLanguageButton LanguageButton()
    {
        var label = Add<Text>("LanguageValue");
        var button = label.gameObject.AddComponent<ChangeLanguageButton>();
        button.languageValueText = label;
        return button;
    }

    [Fact]
    public void TheOptionsPanelChangesTheLanguageEverywhereAndSavesItOnCancel()
    {
        ChangeLanguageButton languages = null;
        OptionsButton options = null;
        Text play = null;
        Menu(() =>
        {
            languages = LanguageButton();
            options = Add<OptionsButton>("Options");
            options.optionsPanel = Panel("OptionsPanel");
            options.languageValueText = languages.languageValueText;
            play = Add<Text>("Play");
            play.gameObject.AddComponent<Localization>().localizationId = "Menu.Play";
        });
        Assert.Equal("Play", play.text);

        options.ShowOptionsScreen();
        Assert.True(options.optionsPanel.activeSelf);
        // From English, Next gives Deutsch, and the Localization component updates the Play label.
        // Cancel closes the panel and saves the choice, so LoadSettings restores Deutsch.
        languages.NextLanguage();
        Assert.Equal("Deutsch", languages.languageValueText.text);
        Assert.Equal("Spielen", play.text);

        Host.Hold("Cancel");
        Host.Frame();
        Assert.False(options.optionsPanel.activeSelf);
        Assert.Equal("Deutsch", PlayerPrefs.GetString("Language"));
        GameManager.instance.currentLanguage = "English";
        GameManager.instance.LoadSettings();
        Assert.Equal("Deutsch", GameManager.instance.currentLanguage);
    }

    [Fact]
    public void LanguagesWrapAroundBothWays()
    {
        ChangeLanguageButton languages = null;
        Menu(() => languages = LanguageButton());
        GameManager.instance.currentLanguage = "Français";

        // Next from Français wraps to Português, and Previous wraps back. The Play text follows
        // each change.
        languages.NextLanguage();
        Assert.Equal("Português", GameManager.instance.currentLanguage);
        Assert.Equal("Jogar", LanguageManager.Instance.GetTextValue("Menu.Play"));
        languages.PreviousLanguage();
        Assert.Equal("Français", GameManager.instance.currentLanguage);
        Assert.Equal("Jouer", LanguageManager.Instance.GetTextValue("Menu.Play"));
    }

    static StageLockStarsToggle StageButton(int stageId)
    {
        var toggle = Add<StageLockStarsToggle>("Stage" + stageId);
        // The Button starts disabled, so the test can see the toggle enable it for unlocked
        // stages.
        toggle.gameObject.AddComponent<Button>().enabled = false;
        toggle.stageId = stageId;
        toggle.lockGO = new GameObject("Lock");
        toggle.stars1 = new GameObject("1Star");
        toggle.stars2 = new GameObject("2Stars");
        toggle.stars3 = new GameObject("3Stars");
        return toggle;
    }

    [Fact]
    public void SelectButtonsShowLocksStarsAndTotalsAndLoadTheirScene()
    {
        StageLockStarsToggle first = null, second = null, third = null;
        WorldLockStarsToggle world = null;
        LoadSceneButton load = null;
        Menu(() =>
        {
            first = StageButton(0);
            second = StageButton(1);
            third = StageButton(2);
            world = Add<WorldLockStarsToggle>("World0");
            world.gameObject.AddComponent<Button>().enabled = false;
            world.lockGO = new GameObject("Lock");
            world.starsCountText = Add<Text>("Stars");
            world.orbsCountText = Add<Text>("Orbs");
            load = Add<LoadSceneButton>("Play");
            load.sceneToLoad = Name;
            load.loadingPanel = Panel("Loading");
            load.progressBar = new GameObject("Bar");
            load.percentageLoaded = Add<Text>("Percentage");
        }, () => { PlayerPrefs.SetInt("StageScore0", 2); PlayerPrefs.SetInt("StageOrbs0", 120); PlayerPrefs.SetInt("StageOrbs2", 50); });

        Assert.True(first.GetComponent<Button>().enabled);
        Assert.False(first.lockGO.activeSelf);
        // Stage 0 shows two stars, stage 1 is unlocked with none, and stage 2 stays locked. The
        // world totals 2 stars and 120 orbs, so stage 2's 50 orbs are not counted.
        Assert.Equal(new[] { false, true, false }, new[] { first.stars1.activeSelf, first.stars2.activeSelf, first.stars3.activeSelf });
        Assert.False(second.lockGO.activeSelf);
        Assert.Equal(new[] { false, false, false }, new[] { second.stars1.activeSelf, second.stars2.activeSelf, second.stars3.activeSelf });
        Assert.False(third.GetComponent<Button>().enabled);
        Assert.True(third.lockGO.activeSelf);
        Assert.False(world.lockGO.activeSelf);
        Assert.Equal("2", world.starsCountText.text);
        Assert.Equal("120", world.orbsCountText.text);

        // The loading panel shows 0% and then 100% within three frames while the menu is still
        // active. The scene switches on the next frame.
        load.LoadWithLoadingPanel();
        Assert.True(load.loadingPanel.activeSelf);
        Assert.Equal("0%", load.percentageLoaded.text);
        Host.Frame(3);
        Assert.Equal("100%", load.percentageLoaded.text);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Host.Frame();
        Assert.Equal(Name, SceneManager.GetActiveScene().name);

        // Loading without the panel resets a timeScale of 0 back to 1.
        Time.timeScale = 0f;
        var back = Add<LoadSceneButton>("Back");
        back.sceneToLoad = "Menu";
        back.LoadWithoutLoadingPanel();
        Host.Frame();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheDebugOverlayUnlocksAllSpotsAndResetsProgression()
    {
        StageLockStarsToggle third = null;
        Menu(() => { Add<HackLockRequirements>("Hack"); third = StageButton(2); }, () => { PlayerPrefs.SetInt("StageScore0", 3); PlayerPrefs.SetInt("StageOrbs0", 120); });
        Assert.True(third.lockGO.activeSelf);

        // Unlock All Spots gives {3, 0, 0} and unlocks stage 2. Reset Progression gives {0, -1,
        // -1}, zero stars and orbs, deletes the saved score and locks stage 2 again.
        Host.Click("Unlock All Spots");
        Host.Frame(2);
        Assert.Equal(new[] { 3, 0, 0 }, GameManager.instance.stagesScores);
        Assert.False(third.lockGO.activeSelf);

        Host.Click("Reset Progression");
        Host.Frame(2);
        Assert.Equal(new[] { 0, -1, -1 }, GameManager.instance.stagesScores);
        Assert.Equal(0, GameManager.instance.totalStars);
        Assert.Equal(new[] { 0, 0, 0 }, GameManager.instance.stagesOrbs);
        Assert.False(PlayerPrefs.HasKey("StageScore0"));
        Assert.True(third.lockGO.activeSelf);
    }

    [Fact]
    public void TheInterstitialIsShownWhenLoadedAndRequestedAgainAfterItCloses()
    {
        Menu(() => { });
        Assert.Equal(1, InterstitialAd.requests);

        // Two calls in a row show the ad only once. About 0.5 seconds later a new one has been
        // requested, and the next call shows again.
        GameManager.instance.ShowInterstitialAd();
        GameManager.instance.ShowInterstitialAd();
        Assert.Equal(1, InterstitialAd.shows);
        Host.Run(0.5f);
        Assert.Equal(2, InterstitialAd.requests);
        GameManager.instance.ShowInterstitialAd();
        Assert.Equal(2, InterstitialAd.shows);
    }

    [Fact]
    public void TheStoreButtonOpensTheStorePageAndReloadsAndTheExitButtonsQuit()
    {
        BuyGameButton buy = null;
        Menu(() => buy = Add<BuyGameButton>("Buy"));
        var first = buy;
        // BuyGame opens the store page and reloads the menu. The old button is destroyed, while
        // the Menu callback has assigned a new one to buy.
        first.BuyGame();
        Host.Frame();
        Assert.Equal("market://details?id=com.example.game", Host.openedUrl);
        Assert.False(first);
        Assert.True(buy);

        // The back-exit component asks to quit only once Cancel is held.
        Add<BackButtonExit>("Back");
        Host.Frame();
        Assert.False(Host.quitAsked);
        Host.Hold("Cancel");
        Host.Frame();
        Assert.True(Host.quitAsked);

        Menu(() => { });
        Add<ExitButton>("Exit").Exit();
        Assert.True(Host.quitAsked);
    }

    [Fact]
    public void ComicPagesTurnOneAtATimeAndTheGameGoesOnAfterTheLast()
    {
        ComicsController comics = null;
        Menu(() =>
        {
            comics = Add<ComicsController>("Comics");
            // The first page is created active and the second with Panel. Turning from the first
            // page swaps which one is active. Turning on the last page hides it and loads
            // sceneToLoad on the next frame.
            comics.pages = new[] { new GameObject("Page1"), Panel("Page2") };
            comics.sceneToLoad = Name;
        });
        var turn = Add<NextComicPageButton>("Next");

        turn.TurnPage();
        Assert.False(comics.pages[0].activeSelf);
        Assert.True(comics.pages[1].activeSelf);
        turn.TurnPage();
        Assert.False(comics.pages[1].activeSelf);
        Host.Frame();
        Assert.Equal(Name, SceneManager.GetActiveScene().name);
    }
}
