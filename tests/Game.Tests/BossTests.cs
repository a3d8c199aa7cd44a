using System;
using System.Linq;
using assets.scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BossTests
{
    public BossTests()
    {
        EngineLoop.Reset();
    }

    private static readonly Boss[] AllBosses = (Boss[]) Enum.GetValues(typeof(Boss));

    /// <summary>The boss screen ("boss_challenge") with the singletons kept across scenes.</summary>
    private class BossScreen
    {
        public Text Name, Description, PowerUp, OpensIn;
        public GameObject Fight, Locked, Reward;
        public BossBtnTotem[] Totems;
        public TotemsAxisStop Axis;
        public ClaimItButton Claim;
        public BossLevelEnabler Enabler;

        public Boss[] ShownTotems()
        {
            return Totems.Where(t => t.gameObject.activeSelf && !t.IsImpossible).Select(t => t.Boss).ToArray();
        }
    }

    private static BossScreen BuildScreen(params Boss[] order)
    {
        SceneManager.SetActiveSceneName("boss_challenge");
        var s = new BossScreen();
        var kept = Host.New("Kept");
        kept.With<BossOrder>(o => o.Bosses = order.Length > 0 ? order : AllBosses);
        kept.With<CompletedBossState>();
        var root = Host.New("BossScreen");
        root.With<PowerUps>();
        root.With<NextBossSelector>();
        root.With<BossScreenAnalytics>();
        s.Enabler = root.With<BossLevelEnabler>();
        s.Claim = root.With<ClaimItButton>();
        s.Name = Host.NewText("Name", root);
        s.Name.gameObject.With<BossNameSelector>();
        s.Description = Host.NewText("Description", root);
        s.Description.gameObject.With<BossDescriptionSelector>(d => d.BossDescriptions = AllBosses
            .Select(b => new BossDescriptionSelector.BossDescription {Boss = b, Text = "about " + b}).ToArray());
        s.PowerUp = Host.NewText("PowerUp", root);
        s.PowerUp.gameObject.With<BossBtnPowerUpName>();
        s.Fight = Host.New("Fight", root);
        s.Fight.With<BossBtnToggler>();
        s.Locked = Host.New("Locked", root);
        s.Locked.With<BossBtnToggler>(b => b.IsLocked = true);
        s.OpensIn = Host.NewText("OpensIn", s.Locked);
        s.OpensIn.gameObject.With<HideUntilNumGamesText>();
        s.Totems = AllBosses.Select(b => Host.New("Totem", root).With<BossBtnTotem>(t => t.Boss = b))
            .Concat(new[] {Host.New("Impossible", root).With<BossBtnTotem>(t => t.IsImpossible = true)}).ToArray();
        var reward = Host.New("RewardPanel", root);
        reward.With<ShowChildOnBossScreenState>(c => c.State = BossScreenState.State.Reward);
        s.Reward = Host.New("Reward", reward);
        var axis = Host.New("Axis", root);
        axis.With<Animator>();
        s.Axis = axis.With<TotemsAxisStop>();
        // The state machine wakes after the texts, so its names are the last ones set.
        var state = Host.New("State", root);
        state.With<BossScreenState>(b => b.SceneLoader = state.With<SceneLoader>());
        kept.SetActive(true);
        root.SetActive(true);
        return s;
    }

    private static bool Reported(string name)
    {
        return UnityEngine.Analytics.Analytics.Events.Any(e => e.Key == name);
    }

    private static void SavePowerUp(PowerUps.Type type, double hoursAgo)
    {
        PlayerPrefs.SetInt(type + "PowerUpKey", 1);
        PlayerPrefs.SetString(type + "PowerUpDateKey", DateTime.Now.AddHours(-hoursAgo).ToBinary().ToString());
    }

    [Fact]
    public void J10_ADefeatShowsCompleteThenTheRewardThenTheNextBossLocked()
    {
        PlayerPrefs.SetInt("GameCountKey", 3);
        var s = BuildScreen(Boss.ZigZag, Boss.Portals, Boss.Blackout);
        // The won boss level saved the defeat; the screen's power-ups start with its reward.
        DefeatedBosses.SaveBossDefeated(Boss.ZigZag);
        Host.Frames(1);
        Assert.True(Reported("boss_screen_Complete_ZigZag_False"));
        Assert.Equal("Beat THE ZIGZAG!", s.Name.text);
        Assert.Equal("about ZigZag", s.Description.text);
        Assert.Equal("Get Score Boost!", s.PowerUp.text);
        Assert.Equal(new[] {Boss.Portals}, s.ShownTotems());
        Assert.False(s.Fight.activeSelf);
        Assert.True(s.Locked.activeSelf);

        s.Axis.BossStop();
        Assert.True(s.Axis.GetComponent<Animator>().GetBool("ZigZag"));
        Assert.False(s.Reward.activeSelf);
        EngineLoop.Run(3.1f);
        Assert.True(Reported("boss_screen_Reward_Portals_False"));
        Assert.True(s.Reward.activeSelf);

        s.Claim.Click();
        EngineLoop.Run(1.1f);
        Assert.True(Reported("boss_screen_Locked_Portals_False"));
        Assert.Equal("Beat THE PORTALS!", s.Name.text);
        Assert.False(s.Reward.activeSelf);
    }

    [Theory]
    [InlineData("", PowerUps.Type.None, "Ready_Portals_False")]
    [InlineData("Portals ZigZag", PowerUps.Type.None, "Ready_Blackout_False")]
    [InlineData("Portals", PowerUps.Type.ExtraLife, "Locked_ZigZag_False")]
    [InlineData("all", PowerUps.Type.None, "Ready_Blackout_True")]
    [InlineData("all impossible", PowerUps.Type.AllPowerUps, "Complete_Blackout_True")]
    public void TheScreenOffersTheFirstUndefeatedBossOfTheOrder(string defeated, PowerUps.Type running, string state)
    {
        PlayerPrefs.SetInt("GameCountKey", 3);
        foreach (var boss in AllBosses.Where(b => defeated.StartsWith("all") || defeated.Contains(b.ToString())))
            DefeatedBosses.SaveBossDefeated(boss);
        if (defeated.EndsWith("impossible")) DefeatedBosses.SaveImpossibleModeDefeated();
        if (running != PowerUps.Type.None) SavePowerUp(running, 1);
        var s = BuildScreen(Boss.Portals, Boss.ZigZag, Boss.Blackout, Boss.Curves, Boss.Hungry, Boss.Flipper,
            Boss.Cerberus, Boss.Cannon);
        Host.Frames(1);
        Assert.True(Reported("boss_screen_" + state));
        Assert.Equal(state.StartsWith("Ready"), s.Fight.activeSelf);
    }

    [Theory]
    [InlineData(1, "Opens in: 2 Games")]
    [InlineData(2, "Opens in: 1 Games")]
    public void BeforeThreeGamesOnlyTheLockedButtonShowsTheGamesLeft(int games, string text)
    {
        PlayerPrefs.SetInt("GameCountKey", games);
        var s = BuildScreen();
        Host.Frames(1);
        Assert.False(s.Fight.activeSelf);
        Assert.True(s.Locked.activeSelf);
        Assert.Equal(text, s.OpensIn.text);
    }

    [Fact]
    public void AfterImpossibleModeTheClaimLeavesForTheSplashWithAllPowerUps()
    {
        DefeatedBosses.SaveImpossibleModeDefeated();
        SavePowerUp(PowerUps.Type.AllPowerUps, 100);
        var s = BuildScreen();
        Host.Frames(1);
        Assert.Equal("IMPOSSIBLE MODE", s.Name.text);
        s.Axis.BossStop();
        s.Axis.ForceStop();
        EngineLoop.Run(3.1f);
        Assert.True(Reported("boss_screen_Reward_Blackout_True"));
        s.Claim.Click();
        EngineLoop.Run(3.5f);
        Assert.Equal("splash", SceneManager.GetActiveScene().name);
    }
}
