/*
 * Walks the consent flow across scene changes. It checks where the handler sends the intro, how a
 * yes button saves the answer with its time, how the settings switch withdraws it, and when the
 * app-open report goes out and with which value. Scene loads a scene and builds an inactive root
 * with a shared SceneLoader, the ConsentHandler and optionally a TenjinAppOpen child. After wakes
 * that root, runs 2.5 s and returns the active scene's name. Saved preferences carry across steps
 * within a test.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ConsentTests
{
    private const string Intro = "rennoto_intro", Check = "consent_check";

    public ConsentTests()
    {
        EngineLoop.Reset();
    }

    /// <summary>Loads a scene holding the consent handler, and the Tenjin app open or other parts.</summary>
    private static GameObject Scene(string name, bool appOpen)
    {
        SceneManager.LoadScene(name);
        var root = Host.New("Consent");
        var loader = root.With<SceneLoader>();
        root.With<ConsentHandler>(h => h.SceneLoader = loader);
        if (appOpen) Host.New("Tenjin", root).With<TenjinAppOpen>(t => t.SceneLoader = loader);
        return root;
    }

    private static string After(GameObject root)
    {
        root.SetActive(true);
        EngineLoop.Run(2.5f);
        return SceneManager.GetActiveScene().name;
    }

    [Fact]
    public void ConsentIsAskedSavedWithItsDateAndGatesTheAppOpen()
    {
        // Connects records one entry per app-open report, holding the consent value it carried.
        var tenjin = Tenjin.getInstance("YOUR_TENJIN_API_KEY");
        // With no consent stored, the handler moves to the check scene and nothing is reported.
        Assert.Equal(Check, After(Scene(Intro, true)));
        Assert.Empty(tenjin.Connects);

        var check = Scene(Check, false);
        var yes = Host.New("Yes", check).With<ConsentBtn>(b => b.Value = true);
        check.SetActive(true);
        yes.Tap();
        // The date is stored as DateTime.ToBinary text, so parsed back it must fall within a
        // minute of now.
        var date = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("tenjinUserDateConsentKey")));
        Assert.True((DateTime.Now - date).TotalMinutes < 1);
        Assert.Equal(Intro, After(check));

        // With consent now stored, the intro stays put and one report goes out with true.
        Assert.Equal(Intro, After(Scene(Intro, true)));
        Assert.Equal(new bool?[] {true}, tenjin.Connects);

        var settings = Scene("settings", false);
        var toggle = Host.New("Switch", settings);
        var animator = toggle.With<Animator>();
        var consentSwitch = toggle.With<ConsentSwitch>();
        settings.SetActive(true);
        Assert.True(animator.GetBool("on"));
        consentSwitch.Tap();
        Assert.True(animator.GetBool("tap"));
        // Tapping the switch withdraws consent, which is stored as 0, and the next report carries
        // false.
        Assert.Equal(0, PlayerPrefs.GetInt("tenjinUserConsentKey"));
        TenjinAppOpen.ReportAppOpen();
        Assert.Equal(new bool?[] {true, false}, tenjin.Connects);
    }

    [Theory]
    [InlineData(1, 29, false)]
    [InlineData(1, 31, true)] // a given consent over 30 days old
    [InlineData(1, -1, true)] // a given consent without its date
    [InlineData(0, 400, false)] // a refusal is not asked again
    public void ConsentHandler_AsksAgainWhenAGivenConsentIsOver30DaysOld(int given, int daysAgo, bool asks)
    {
        // Marks the popup as already shown, so only the stored answer and its date decide the
        // outcome.
        PlayerPrefs.SetInt("ShowedPopupForConsentsKey", 1);
        PlayerPrefs.SetInt("tenjinUserConsentKey", given);
        // A daysAgo of -1 leaves the date unset.
        if (daysAgo >= 0)
            PlayerPrefs.SetString("tenjinUserDateConsentKey", DateTime.Now.AddDays(-daysAgo).ToBinary().ToString());
        var skipped = 0;
        Action skip = () => skipped++;
        // The event is static, so the handler is removed in finally and cannot count in later
        // tests.
        ConsentHandler.OnNoConsentCheckNeeded += skip;
        try
        {
            Assert.Equal(asks ? Check : Intro, After(Scene(Intro, false)));
            Assert.Equal(asks ? 0 : 1, skipped);
        }
        finally
        {
            ConsentHandler.OnNoConsentCheckNeeded -= skip;
        }
    }
}
