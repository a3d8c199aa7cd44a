/*
 * Checks the mission system: each mission listener unlocks its avatar when its own rule is met,
 * the mission banner shows unlocks one at a time, and the game-over waits until every listener
 * that started is done. Mission adds a listener and its avatar's sprite source before
 * GameScene.Build, so each listener is awake before the scene's first frame. The round is then
 * played with taps, bat hits and a fall into the miss zone, and the results are read from
 * MissionListener.IsLocked, PlayerSelector and the player's "missed" animator flag.
 */
using System;
using System.Linq;
using assets.scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests
{
    /// <summary>
    /// One entry for each enum value from 0 up to WhackBoy, used to size the banner's lookup
    /// arrays.
    /// </summary>
    const int Avatars = (int) PlayerAvatar.WhackBoy + 1;

    public MissionTests()
    {
        EngineLoop.Reset();
    }

    /// <summary>A mission object of the game scene, awake before the scene's first frame, and the
    /// scene's sprite source for its avatar.</summary>
    static MissionListener Mission(Type kind, PlayerAvatar avatar)
    {
        Host.New(avatar + "Sprites").With<Player>(p => p.PlayerAvatar = avatar);
        var go = Host.New(kind.Name);
        ((MissionListener) go.AddComponent(kind)).PlayerAvatar = avatar;
        go.SetActive(true);
        return go.GetComponent<MissionListener>();
    }

    static MissionBanner Banner()
    {
        var prefab = Host.New("Avatar");
        prefab.With<RectTransform>();
        Host.New("ui_more", prefab);
        // Activating the template matches the active state of a real prefab asset, so any copy the
        // banner makes starts active.
        prefab.SetActive(true); // a prefab asset is active
        var position = Host.New("Position").With<RectTransform>();
        var go = Host.New("Banner");
        var banner = go.With<MissionBanner>(b =>
        {
            b.CharacterText = Host.NewText("Character", go);
            b.MissionText = Host.NewText("Mission", go);
            b.Panel = Host.New("Panel", go);
            b.Panel.SetActive(false);
            b.AnimationUsedForShowing = new AnimationClip {length = 2};
            // Each text carries its avatar's name, so a test can tell from the text which unlock
            // the banner is showing.
            b.CharacterTexts = Enumerable.Range(0, Avatars).Select(i => "who " + (PlayerAvatar) i).ToArray();
            b.MissionTexts = Enumerable.Range(0, Avatars).Select(i => "did " + (PlayerAvatar) i).ToArray();
            b.CharacterPrefabs = Enumerable.Repeat(prefab, Avatars).ToArray();
            b.Positions = Enumerable.Repeat(position, Avatars).ToArray();
        });
        go.SetActive(true);
        return banner;
    }

    [Fact]
    public void CompletedMissionsUnlockAndBannerOneAtATimeThenTheRoundLeavesForTheSplash()
    {
        Mission(typeof(WhackBoyMission), PlayerAvatar.WhackBoy);
        Mission(typeof(CaptainFriendshipMission), PlayerAvatar.CaptainFriendship);
        // Two taps serve the ball, and 20 hits follow.
        Mission(typeof(EveningElfMission), PlayerAvatar.EveningElf); // done at the miss: 20 whacks, not 21
        var s = GameScene.Build();
        s.Player.SceneLoader = s.Player.gameObject.With<SceneLoader>();
        var banner = Banner();
        Host.Tap(new Vector2(540, 400));
        Host.Tap(new Vector2(540, 400));
        for (var i = 0; i < 20; i++) s.PutBallOnBat();

        // After 20 hits the WhackBoy and CaptainFriendship missions have completed, while
        // EveningElf stays locked until the miss.
        Assert.False(MissionListener.IsLocked(PlayerAvatar.WhackBoy));
        Assert.False(MissionListener.IsLocked(PlayerAvatar.CaptainFriendship));
        Assert.True(MissionListener.IsLocked(PlayerAvatar.EveningElf));
        // Selection follows the last avatar to unlock, here CaptainFriendship.
        Assert.True(PlayerSelector.IsSelected(PlayerAvatar.CaptainFriendship));
        Assert.True(banner.Panel.activeSelf);
        Assert.Equal("who WhackBoy", banner.CharacterText.text);
        Assert.Equal("did WhackBoy", banner.MissionText.text);
        // The banner's copy of the avatar prefab has its ui_more child turned off.
        Assert.False(banner.Panel.GetComponentsInChildren<Transform>(true).First(t => t.name == "ui_more").gameObject.activeSelf);

        Host.Enter(s.Ball, s.MissZone);
        // The showing clip is 2 seconds long, so after 2 seconds the second unlock replaces the
        // first, and the game-over is still held back.
        EngineLoop.Run(2);
        Assert.Equal("who CaptainFriendship", banner.CharacterText.text);
        Assert.False(s.PlayerAnimator.GetBool("missed"));
        // Only after the last banner hides is "missed" set.
        EngineLoop.Run(2.2f);
        Assert.False(banner.Panel.activeSelf);
        Assert.True(s.PlayerAnimator.GetBool("missed"));

        // Playing the missed animation from its start lets the scene loader send the round back to
        // the splash about 2 seconds later.
        s.PlayerAnimator.Play("missed", 0, 0);
        EngineLoop.Run(2.1f);
        Assert.Equal("splash", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData(typeof(WhackBoyMission), PlayerAvatar.WhackBoy, 20, true)]
    [InlineData(typeof(WhackBoyMission), PlayerAvatar.WhackBoy, 19, false)]
    [InlineData(typeof(CaptainFriendshipMission), PlayerAvatar.CaptainFriendship, 20, true)]
    [InlineData(typeof(CaptainFriendshipMission), PlayerAvatar.CaptainFriendship, 19, false)]
    [InlineData(typeof(WhackBorgMission), PlayerAvatar.WhackBorg, 100, true)]
    [InlineData(typeof(WhackBorgMission), PlayerAvatar.WhackBorg, 99, false)]
    [InlineData(typeof(EveningElfMission), PlayerAvatar.EveningElf, 21, true)]
    [InlineData(typeof(EveningElfMission), PlayerAvatar.EveningElf, 22, false)]
    [InlineData(typeof(SingleGameScoreMission), PlayerAvatar.SprinterSue, 51, true)]
    [InlineData(typeof(SingleGameScoreMission), PlayerAvatar.SprinterSue, 50, false)]
    [InlineData(typeof(TotalScoreMission), PlayerAvatar.FluffyDog, 150, true)]
    [InlineData(typeof(TotalScoreMission), PlayerAvatar.FluffyDog, 149, false)]
    [InlineData(typeof(EntropyAngelMission), PlayerAvatar.EntropyAngel, 15, true)]
    [InlineData(typeof(EntropyAngelMission), PlayerAvatar.EntropyAngel, 14, false)]
    [InlineData(typeof(WhacksFromAboveMission), PlayerAvatar.PlayBoy, 10, true)]
    [InlineData(typeof(WhacksFromAboveMission), PlayerAvatar.PlayBoy, 9, false)]
    [InlineData(typeof(CoachCalebMission), PlayerAvatar.CoachCaleb, 3, true)]
    [InlineData(typeof(CoachCalebMission), PlayerAvatar.CoachCaleb, 2, false)]
    [InlineData(typeof(EternalEzekielMission), PlayerAvatar.EternalEzekiel, 100, true)]
    [InlineData(typeof(EternalEzekielMission), PlayerAvatar.EternalEzekiel, 99, false)]
    [InlineData(typeof(AnarchyGirlMission), PlayerAvatar.AnarchyGirl, 10, true)]
    [InlineData(typeof(AnarchyGirlMission), PlayerAvatar.AnarchyGirl, 9, false)]
    [InlineData(typeof(CountEdwardMission), PlayerAvatar.CountEdward, 121, true)]
    [InlineData(typeof(CountEdwardMission), PlayerAvatar.CountEdward, 119, false)]
    [InlineData(typeof(OpulentOliverMission), PlayerAvatar.OpulentOliver, 0, true)]
    [InlineData(typeof(OpulentOliverMission), PlayerAvatar.OpulentOliver, 1, false)]
    [InlineData(typeof(CalamityRodentMission), PlayerAvatar.CalamityRodent, 1, true)]
    [InlineData(typeof(CalamityRodentMission), PlayerAvatar.CalamityRodent, 0, false)]
    public void EachMissionCompletesOnItsOwnRuleAndOnlyThenHoldsTheGameOver(Type kind, PlayerAvatar avatar, int n, bool completes)
    {
        // The hour is read once, before the round, to decide below whether the AnarchyGirl row can
        // complete.
        var late = DateTime.Now.Hour >= 22;
        // n is the games counted with this one, or the late games so far with this one, or the
        // seconds after the serve, or the gear still locked, or whether sign-in works, or the hits.
        PlayerPrefs.SetInt("GameCountKey", n - 1);
        // Stored counts are n - 1, so the game played here becomes game number n.
        PlayerPrefs.SetInt("AnarchyGameCountKey", n - 1);
        // For OpulentOliverMission two ball sprites and 2 - n bat sprites are unlocked. With n = 0
        // every listed item is open; with n = 1 one bat stays locked.
        for (var i = 1; i <= 2 && kind == typeof(OpulentOliverMission); i++) GearLocker.Unlock((BallSprite) i);
        for (var i = 1; i <= 2 - n && kind == typeof(OpulentOliverMission); i++) GearLocker.Unlock((BatSprite) i);
        // SignInFails is true only when n is 0, so n = 1 is the row where sign-in works.
        GooglePlayGames.PlayGamesPlatform.SignInFails = n == 0;
        Mission(kind, avatar);
        var s = GameScene.Build();
        var hitKinds = new[] {typeof(WhackBoyMission), typeof(EveningElfMission), typeof(SingleGameScoreMission),
            typeof(TotalScoreMission), typeof(EntropyAngelMission), typeof(WhacksFromAboveMission)};
        // Hit-counting missions take n as the number of bat hits; every other kind is played with
        // no hits.
        var hits = hitKinds.Any(k => k.IsAssignableFrom(kind)) ? n : 0;
        // The player's whacking states, and the smash checker with the player's bottom above the ball.
        if (kind == typeof(EntropyAngelMission)) ScriptableObject.CreateInstance<IsWhackingOnGround>().OnStateEnter(s.PlayerAnimator, default(AnimatorStateInfo), 0);
        if (kind == typeof(WhacksFromAboveMission)) ScriptableObject.CreateInstance<IsWhackingInAir>().OnStateEnter(s.PlayerAnimator, default(AnimatorStateInfo), 0);
        var smash = Host.New("Smash").With<BottomSmashChecker>(b => b.PlayerBottom = Host.New("Bottom").transform);
        smash.PlayerBottom.position = new Vector3(0, 5);
        smash.gameObject.SetActive(true);
        // The leaderboard object is active only for CalamityRodentMission and stays inactive
        // otherwise.
        Host.New("Leaderboard").With<CloudHighScore>(c => c._mock = true).gameObject.SetActive(kind == typeof(CalamityRodentMission));
        Host.Tap(new Vector2(540, 400));
        Host.Tap(new Vector2(540, 400));
        for (var i = 0; i < hits; i++) s.PutBallOnBat();
        // CountEdwardMission waits n seconds after the serve before the miss, so 121 seconds
        // completes and 119 does not. Every other kind waits one second.
        EngineLoop.Run(kind == typeof(CountEdwardMission) ? n : 1, 0.5f);
        Host.Enter(s.Ball, s.MissZone);
        // Ten seconds after the miss leaves time for the banner and the game-over.
        EngineLoop.Run(10, 0.5f);

        // Anarchy Girl's games count only from 22:00 on the device clock.
        completes = completes && (kind != typeof(AnarchyGirlMission) || late);
        // A completed mission unlocks and selects its avatar, and it holds off "missed"; a failed
        // one leaves it locked and lets "missed" through.
        Assert.Equal(completes, !MissionListener.IsLocked(avatar));
        Assert.Equal(completes, PlayerSelector.IsSelected(avatar));
        Assert.Equal(!completes, s.PlayerAnimator.GetBool("missed"));
    }

    [Fact]
    public void TheGameEndsOnceEveryListenerThatStartedIsDone()
    {
        PlayerPrefs.SetInt("GameCountKey", 2);
        // A stored value of 1 marks WhackBorg as already open, so its listener never joins the
        // count.
        PlayerPrefs.SetInt(PlayerAvatar.WhackBorg.ToString(), 1);
        Mission(typeof(WhackBorgMission), PlayerAvatar.WhackBorg);
        Mission(typeof(OpulentOliverMission), PlayerAvatar.OpulentOliver);
        Mission(typeof(EternalEzekielMission), PlayerAvatar.EternalEzekiel);
        var caleb = Mission(typeof(CoachCalebMission), PlayerAvatar.CoachCaleb);
        var s = GameScene.Build();
        var ends = 0;
        // Counts raised game-over events; it is removed in the finally block so it cannot reach
        // later tests.
        MissionEvents.BallMissAndListenersDoneAction end = () => ends++;
        MissionEvents.OnBallMissAndListenersDone += end;
        try
        {
            // The open avatar's mission never counts, Oliver is done at once, Ezekiel at the miss,
            // and Caleb, completing at the miss, only when its banner hides.
            Host.Enter(s.Ball, s.MissZone);
            // Forty frames is enough for EternalEzekielMission to finish at the miss and for
            // CoachCalebMission to unlock.
            Host.Frames(40);
            Assert.False(MissionListener.IsLocked(PlayerAvatar.CoachCaleb));
            caleb.DoneListening();
            // DoneListening with no argument does not end the game; with true it ends it, and only
            // once.
            Assert.Equal(0, ends);
            caleb.DoneListening(true);
            Assert.Equal(1, ends);
            Assert.True(s.PlayerAnimator.GetBool("missed"));
        }
        finally
        {
            MissionEvents.OnBallMissAndListenersDone -= end;
        }
    }
}
