/*
 * Tests which gear items are locked, shown and selected, and how the game-over offer and the
 * goodies machine open locked items. Item, Ball and Bat build gear screen entries. Machine builds
 * the prize machine scene and returns the parts the asserts need. IsOpenAndSelected reads the
 * outcome back from GearLocker and the selectors. HappyFace is open with nothing saved, and
 * FireBall, SnowBall, Hammer and Guitar are the items the tests unlock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using assets.scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GearTests
{
    /// <summary>
    /// One shared instance: Shows tells a greyed item by comparing its Image material to this
    /// reference.
    /// </summary>
    private static readonly Material Grey = new Material("grey");

    public GearTests()
    {
        EngineLoop.Reset();
    }

    /// <summary>A gear screen item: an image, its glow and greyscaler, and its select sound.</summary>
    private static T Item<T>(GameObject screen, string name, Action<T, GameObject, GreyScaler, AudioSource> set)
        where T : Component, new()
    {
        var go = Host.New(name, screen);
        go.With<Image>();
        var glow = Host.New("Glow", go);
        var grey = go.With<GreyScaler>(g =>
        {
            g.GreyScaleMaterial = Grey;
            // Glow is listed by name, matching the child created just above, in the greyscaler's
            // excluded names.
            g.ExcludeGameObjectNames = new List<string> {"Glow"};
        });
        var sound = go.With<AudioSource>();
        // T is added last, once the image, glow, greyscaler and sound exist, and set copies them
        // into its fields.
        return go.With<T>(c => set(c, glow, grey, sound));
    }

    private static GearScreenBall Ball(GameObject screen, BallSprite ball)
    {
        return Item<GearScreenBall>(screen, ball.ToString(), (c, glow, grey, sound) =>
        {
            c.BallSprite = ball;
            c.Glow = glow;
            c.GreyScaler = grey;
            c.SelectSound = sound;
        });
    }

    private static GearScreenBat Bat(GameObject screen, BatSprite bat)
    {
        return Item<GearScreenBat>(screen, bat.ToString(), (c, glow, grey, sound) =>
        {
            c.BatSprite = bat;
            c.Glow = glow;
            c.GreyScaler = grey;
            c.SelectSound = sound;
        });
    }

    /// <summary>
    /// True only when both the grey look and the glow match what is expected.
    /// </summary>
    private static bool Shows(Component item, GameObject glow, bool grey, bool lit)
    {
        return (item.GetComponent<Image>().material == Grey) == grey && glow.activeSelf == lit;
    }

    [Fact]
    public void GearScreenShowsLocksAndChoiceAndTheGameUsesTheChosenGear()
    {
        // FireBall and Guitar are unlocked before the screen wakes; SnowBall stays locked.
        GearLocker.Unlock(BallSprite.FireBall);
        GearLocker.Unlock(BatSprite.Guitar);
        var screen = Host.New("GearScreen");
        screen.With<GearScreenUnlocker>();
        var shower = Host.New("PopUps", screen);
        shower.With<GoodiesPopUpShower>();
        var popUp = Host.New("GoodiesPopUp", shower);
        popUp.With<MissionPopUp>();
        popUp.SetActive(false);
        var happy = Ball(screen, BallSprite.HappyFace);
        var fire = Ball(screen, BallSprite.FireBall);
        var snow = Ball(screen, BallSprite.SnowBall);
        var guitar = Bat(screen, BatSprite.Guitar);
        screen.SetActive(true);
        Host.Frames(2);
        // After two frames, the selected default HappyFace glows, the open FireBall is in colour
        // without glow, and the locked SnowBall is grey.
        Assert.True(Shows(happy, happy.Glow, false, true));
        Assert.True(Shows(fire, fire.Glow, false, false));
        Assert.True(Shows(snow, snow.Glow, true, false));

        // Selecting open items plays their sound. The glow moves from HappyFace to FireBall, and
        // Guitar glows as the chosen bat.
        fire.Select();
        guitar.Select();
        Host.Frames(1);
        Assert.Equal(1, fire.SelectSound.PlayCount);
        Assert.True(Shows(fire, fire.Glow, false, true));
        Assert.True(Shows(happy, happy.Glow, false, false));
        Assert.True(Shows(guitar, guitar.Glow, false, true));
        // Selecting the locked SnowBall plays no sound and opens the goodies pop-up instead; the
        // saved ball stays FireBall.
        snow.Select();
        Assert.True(popUp.activeSelf);
        Assert.Equal(0, snow.SelectSound.PlayCount);
        Assert.Equal(BallSprite.FireBall, BallSelector.GetSelectedFromDb());

        SceneManager.LoadScene("game_synotra");
        var looks = Host.New("Looks");
        var colours = new[] {Color.white, new Color(1, 0.3f, 0), new Color(0.6f, 0.8f, 1)};
        // colours is indexed by enum value, so these three balls must have values 0 to 2;
        // FireBall's colour is colours[1].
        foreach (BallSprite ball in new[] {BallSprite.HappyFace, BallSprite.FireBall, BallSprite.SnowBall})
            Host.New(ball.ToString(), looks).With<BallSpriteReplacer>(r =>
            {
                r.BallSprite = ball;
                r.Color = colours[(int) ball];
            });
        foreach (BatSprite bat in new[] {BatSprite.HappyFace, BatSprite.Hammer, BatSprite.Guitar})
            Host.New(bat.ToString(), looks).With<BatSpriteReplacer>(r =>
            {
                r.BatSprite = bat;
                // Four sprites per bat, named bat_index, in the order the Bat's resting and three
                // whack renderers receive them.
                r.Sprites = new[] {0, 1, 2, 3}.Select(i => new Sprite(bat + "_" + i)).ToArray();
            });
        var batObject = Host.New("Bat");
        var frames = new[] {0, 1, 2, 3}.Select(i => Host.New("frame" + i, batObject).With<SpriteRenderer>()).ToArray();
        batObject.With<global::Bat>(b =>
        {
            b.BatResting = frames[0];
            b.BatWhack1 = frames[1];
            b.BatWhack2 = frames[2];
            b.BatWhack3 = frames[3];
        });
        looks.SetActive(true);
        batObject.SetActive(true);
        var s = GameScene.Build();
        // The built game uses the saved choices: the ball takes FireBall's colour and every bat
        // frame takes Guitar's sprite of the same index.
        Assert.Equal(colours[1], s.Ball.GetComponent<SpriteRenderer>().color);
        Assert.Equal(new[] {"Guitar_0", "Guitar_1", "Guitar_2", "Guitar_3"}, frames.Select(f => f.sprite.name));
    }

    /// <summary>The goodies machine scene: the prize (chooser, sprite, name), one giver per skin, the button.</summary>
    private static (PrizeChooser chooser, Text name, GoodiesInvisbleButton tap, GoodiesButton button) Machine()
    {
        var scene = Host.New("Machine");
        var prize = Host.New("Prize", scene);
        var sprite = prize.With<SpriteRenderer>();
        var chooser = prize.With<PrizeChooser>();
        var name = Host.NewText("PrizeName", scene);
        // Every giver writes to the same name text and prize sprite renderer, so whichever gives
        // the prize sets both, and they must agree.
        foreach (var ball in new[] {BallSprite.FireBall, BallSprite.SnowBall})
            Host.New(ball.ToString(), scene).With<BallPrizeGiver>(g =>
            {
                g.BallSprite = ball;
                g.Sprite = new Sprite(ball.ToString());
                g.Name = ball.ToString();
                g.Text = name;
                g.SpriteRenderer = sprite;
            });
        foreach (var bat in new[] {BatSprite.Hammer, BatSprite.Guitar})
            Host.New(bat.ToString(), scene).With<BatPrizeGiver>(g =>
            {
                g.BatSprite = bat;
                g.Sprite = new Sprite(bat.ToString());
                g.Name = bat.ToString();
                g.Text = name;
                g.SpriteRenderer = sprite;
            });
        var buttonObject = Host.New("Button", scene);
        var button = buttonObject.With<GoodiesButton>(b =>
        {
            b.ButtonSound = buttonObject.With<AudioSource>();
            b.SpriteRenderer = buttonObject.With<SpriteRenderer>(r => r.sprite = new Sprite("up"));
            b.Pressed = new Sprite("pressed");
            // The pressed look lasts 0.2 s at (0, -1); afterwards the button is back on its up
            // sprite at the origin.
            b.PressedTime = 0.2f;
            b.PressedTransform = Host.New("PressedPlace", scene).transform;
            b.PressedTransform.position = new Vector3(0, -1);
            b.ArmEffector = Host.New("Arm", scene).With<AreaEffector2D>(a => a.enabled = false);
        });
        // The invisible button forwards clicks to the GoodiesButton.
        var tap = Host.New("InvisibleButton", scene).With<GoodiesInvisbleButton>(t => t.GoodiesButton = button);
        scene.SetActive(true);
        Host.Frames(1);
        return (chooser, name, tap, button);
    }

    private static bool IsOpenAndSelected(string item)
    {
        BallSprite ball;
        // Tries the name as a ball first; a name that is neither a ball nor a bat makes Enum.Parse
        // throw.
        if (Enum.TryParse(item, out ball)) return !GearLocker.IsLocked(ball) && BallSelector.IsSelected(ball);
        var bat = (BatSprite) Enum.Parse(typeof(BatSprite), item);
        return !GearLocker.IsLocked(bat) && BatSelector.IsSelected(bat);
    }

    [Fact]
    public void GameOverOfferPlaysTheVideoAndTheMachineGivesALockedItem()
    {
        var gameOver = Host.New("GameOver");
        gameOver.With<AdsShower>();
        var loader = gameOver.With<SceneLoader>();
        var popUp = Host.New("PopUp", gameOver).With<PopUp>(p =>
        {
            p.SceneLoader = loader;
            // With odds of 4 the pop-up still shows here, since it was never shown before.
            p.OddsToShowPopUpOneToX = 4;
        });
        gameOver.SetActive(true);
        Host.Frames(1);
        // The pop-up object remains only when the offer is made, which the rules test also checks
        // through the same null comparison.
        Assert.True(popUp != null);
        popUp.PopUpShown();
        // A skipped video gives nothing; a watched one loads the machine.
        foreach (var watched in new[] {false, true})
        {
            // Each pass asks for the video. After 1 s an ad is showing and
            // FinishRewardedVideoForHost ends it as watched or skipped. 3 s later, only the
            // watched pass has loaded goodies_machine_2.
            popUp.LoadGoodiesMachine();
            EngineLoop.Run(1);
            Assert.True(AdsShower.Instance.IsShowingAd);
            IronSource.Agent.FinishRewardedVideoForHost(watched);
            EngineLoop.Run(3);
            Assert.Equal(watched, SceneManager.GetActiveScene().name == "goodies_machine_2");
        }
        Assert.Equal(2, IronSource.Agent.RewardedVideosShown);

        var machine = Machine();
        // Clicking the invisible button presses the machine: the arm effector turns on, the button
        // sound plays once, and a prize is chosen whose name and sprite agree.
        machine.tap.OnClick();
        Assert.True(machine.button.ArmEffector.enabled);
        Assert.Equal(1, machine.button.ButtonSound.PlayCount);
        var prize = machine.name.text;
        Assert.Equal(prize, machine.chooser.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(IsOpenAndSelected(prize));
        // With nothing unlocked, four items start locked, so one prize leaves three.
        Assert.Equal(3, GearLocker.LockedBalls().Count + GearLocker.LockedBats().Count);
        // Pressed again before it springs back, the button still returns to its look and place.
        machine.button.PressButton();
        EngineLoop.Run(1);
        Assert.Equal("up", machine.button.SpriteRenderer.sprite.name);
        Assert.Equal(Vector3.zero, machine.button.transform.position);
    }

    [Theory]
    [InlineData(false, true, false, 1000000, true)] // the first time, whatever the odds
    [InlineData(true, true, false, 1, true)] // later by its odds
    [InlineData(true, true, false, 1000000, false)]
    [InlineData(false, false, false, 1, false)] // no video ready
    [InlineData(false, true, true, 1, false)] // all gear open
    public void PopUp_OfferShowsByItsRules(bool shownBefore, bool videoReady, bool allOpen, int odds, bool shows)
    {
        // Rows: shown the first time whatever the odds, later only by the odds, and never with no
        // video ready or with all gear open.
        if (shownBefore) PlayerPrefs.SetInt(PopUp.DidShowKey, 1);
        IronSource.Agent.RewardedVideoAvailable = videoReady;
        if (allOpen)
        {
            foreach (var ball in new[] {BallSprite.FireBall, BallSprite.SnowBall}) GearLocker.Unlock(ball);
            foreach (var bat in new[] {BatSprite.Hammer, BatSprite.Guitar}) GearLocker.Unlock(bat);
        }
        var gameOver = Host.New("GameOver");
        var music = gameOver.With<AudioSource>();
        gameOver.With<GameOverMusic>();
        var popUp = Host.New("PopUp", gameOver).With<PopUp>(p => p.OddsToShowPopUpOneToX = odds);
        gameOver.SetActive(true);
        Host.Frames(1);
        Assert.Equal(shows, popUp != null);
        // The game-over music plays once, and only when no pop-up takes its place.
        Assert.Equal(shows ? 0 : 1, music.PlayCount);
    }

    [Theory]
    [InlineData("HappyFace", null, false)] // the starting skin is open with nothing saved
    [InlineData("FireBall", null, true)]
    [InlineData("FireBall", "FireBall", false)]
    [InlineData("FireBall", "SnowBall", true)]
    [InlineData("Guitar", "Guitar", false)]
    [InlineData("Guitar", "Hammer", true)]
    public void GearLocker_AnItemOpensOnlyUnderItsOwnName(string item, string unlocked, bool locked)
    {
        BallSprite ball;
        if (unlocked != null && Enum.TryParse(unlocked, out ball)) GearLocker.Unlock(ball);
        else if (unlocked != null) GearLocker.Unlock((BatSprite) Enum.Parse(typeof(BatSprite), unlocked));
        // Unlocking saves 1 under the item's own name, so unlocking another item leaves this one
        // locked.
        if (unlocked != null) Assert.Equal(1, PlayerPrefs.GetInt(unlocked));
        Assert.Equal(locked, Enum.TryParse(item, out ball)
            ? GearLocker.IsLocked(ball)
            : GearLocker.IsLocked((BatSprite) Enum.Parse(typeof(BatSprite), item)));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PrizeChooser_GivesTheOnlyKindStillLocked(bool onlyBatsLocked)
    {
        if (onlyBatsLocked)
            foreach (var ball in new[] {BallSprite.FireBall, BallSprite.SnowBall}) GearLocker.Unlock(ball);
        else
            foreach (var bat in new[] {BatSprite.Hammer, BatSprite.Guitar}) GearLocker.Unlock(bat);
        var machine = Machine();
        var prize = machine.name.text;
        Assert.Equal(onlyBatsLocked, Enum.IsDefined(typeof(BatSprite), prize));
        Assert.True(IsOpenAndSelected(prize));
        // The chooser's local y is 0 for a bat prize and -9 for a ball prize.
        Assert.Equal(onlyBatsLocked ? 0f : -9f, machine.chooser.transform.localPosition.y);
        // Still false, since the kind left locked had two items and only one was given.
        Assert.False(GearLocker.UnlockedAll());
    }
}
