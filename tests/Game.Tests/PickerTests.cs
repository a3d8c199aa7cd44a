/*
 * Checks the avatar picker on the splash: a carousel of avatar tiles 15 degrees apart that eases
 * after a drag, snaps to the nearest slot and selects that avatar. The constructor builds the
 * splash, its input and tap button, and the carousel with four tiles; Tile builds the lock, light,
 * text and grey-scale parts that each tile's unlocker drives. Drag imitates a finger moving across
 * the screen. Unlocked and selected state comes from MissionListener and PlayerSelector, and the
 * selected avatar's sprites then dress the player in the game scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using assets.scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PickerTests
{
    readonly Material _grey = new Material("grey");
    readonly GameObject _splash;
    readonly Button _button;
    readonly GameObject _carousel;
    readonly PlayerAvatarUnlocker[] _tiles;

    public PickerTests()
    {
        EngineLoop.Reset();
        // The picker scripts take the splash as the active scene.
        SceneManager.SetActiveSceneName("splash");
        Host.NewMainCamera();
        // The splash holds the picker: input, the tap button, and the carousel of avatar tiles, 15
        // degrees apart, that eases, snaps and selects.
        _splash = Host.New("Splash");
        _splash.With<StoreInputHandler>();
        _button = Host.New("TapButton", _splash).With<Button>();
        _button.gameObject.With<Image>();
        _button.gameObject.With<PlayerTapButtonToggler>();
        _carousel = Host.New("Carousel", _splash);
        var snapper = _carousel.With<CircleSnapper>(c =>
        {
            // Each slot is 15 degrees, so a carousel angle of 360 - 15 × k (mod 360) faces the
            // avatar of value k.
            c.AngleSize = 15;
            c.SnapTime = 0.25f;
        });
        _carousel.With<TouchRotator>(r =>
        {
            r.SlowDownSpeed = 1;
            // Equal minimum and maximum ease-out times give every drag the same 0.1-second
            // slow-down.
            r.MinSlowDownTime = r.MaxSlowDownTime = 0.1f;
            r.OptionalCircleSnapper = snapper;
        });
        _carousel.With<StartPositionSetter>();
        _carousel.With<SnapSelector>(s => s.SelectDelay = 0.2f);
        // The tiles are in index order 0 to 3; the tests refer to tiles by these indices.
        _tiles = new[] {PlayerAvatar.Forehand, PlayerAvatar.FluffyDog, PlayerAvatar.NinjaNeil, PlayerAvatar.PirateJack}
            .Select(Tile).ToArray();
    }

    PlayerAvatarUnlocker Tile(PlayerAvatar avatar)
    {
        var tile = Host.New(avatar.ToString(), _carousel);
        tile.With<Image>();
        tile.With<Animator>();
        Host.NewText("title", tile);
        Host.NewText("subtitle", tile);
        Host.New("lock", tile).With<Animator>().gameObject.With<LockPopper>();
        Host.New("light", tile).With<Animator>().gameObject.With<ShowSelectedLight>();
        // The marker starts hidden; UnlockedShower shows it only on a newly unlocked avatar.
        var marker = Host.New("marker", Host.New("unlocked", tile).With<UnlockedShower>().gameObject);
        marker.SetActive(false);
        tile.With<PlayerText>(t =>
        {
            t.PlayerName = avatar.ToString();
            t.LockedText = "locked";
            t.UnlockedText = "open";
        });
        return tile.With<PlayerAvatarUnlocker>(u =>
        {
            u.PlayerAvatar = avatar;
            u.GreyScaler = tile.With<GreyScaler>(g =>
            {
                g.GreyScaleMaterial = _grey;
                g.ExcludeGameObjectNames = new List<string>();
            });
            u.Selected = Host.New("selected", tile).With<Image>();
            u.SelectSound = tile.With<AudioSource>();
        });
    }

    T Part<T>(int tile, string child) where T : Component
    {
        // Looks in inactive children too, so hidden parts such as the marker can be checked.
        return _tiles[tile].GetComponentsInChildren<T>(true).First(c => c.name == child);
    }

    /// <summary>A finger dragged sideways, slower at the end, then lifted; the carousel eases and snaps.</summary>
    static void Drag(float dx, Action whileMoving = null)
    {
        var at = new Vector2(540, 960);
        Input.SetTouch(at, TouchPhase.Began);
        EngineLoop.Frame(Host.Dt);
        // The two moves add up to dx but end with a 5-point step, so the release is slow and the
        // carousel eases instead of flinging.
        Input.SetTouch(at, TouchPhase.Moved, new Vector2(dx - 5 * Math.Sign(dx), 0));
        EngineLoop.Frame(Host.Dt);
        Input.SetTouch(at, TouchPhase.Moved, new Vector2(5 * Math.Sign(dx), 0));
        EngineLoop.Frame(Host.Dt);
        if (whileMoving != null) whileMoving();
        Input.SetTouch(at, TouchPhase.Ended);
        EngineLoop.Frame(Host.Dt);
        Input.SetTouches();
        // A further second of engine time lets the ease, snap and delayed selection finish.
        EngineLoop.Run(1);
    }

    [Fact]
    public void AfterAnUnlockTheSplashAnnouncesItAndTheCarouselPicksTheAvatarPlayedInGame()
    {
        // A stored 1 makes PirateJack an avatar opened before, while FluffyDog is unlocked now and
        // counts as the new one.
        PlayerPrefs.SetInt(PlayerAvatar.PirateJack.ToString(), 1);
        MissionListener.UnlockPlayer(PlayerAvatar.FluffyDog);
        var newMaster = Host.New("NewMaster", _splash);
        newMaster.SetActive(false);
        _splash.With<NewMasterPopupShower>(n => n.NewMasterPopUp = newMaster);
        _splash.With<PlayerUnlockedEvent>();
        var logo = Host.New("Logo", _splash).With<Animator>();
        logo.gameObject.With<LogoAnimator>();
        var popUp = Host.New("NinjaPopUp", Host.New("PopUps", _splash).With<MissionPopUpShower>().gameObject);
        popUp.With<MissionPopUp>(p => p.PlayerAvatar = PlayerAvatar.NinjaNeil);
        popUp.SetActive(false);
        _splash.SetActive(true);
        Host.Frames(2);

        // The new unlock opens the popup, plays the logo's level_up and shows the marker on
        // FluffyDog's tile only.
        Assert.True(newMaster.activeSelf);
        Assert.True(logo.GetBool("level_up"));
        Assert.True(Part<Transform>(1, "marker").gameObject.activeSelf);
        Assert.False(Part<Transform>(3, "marker").gameObject.activeSelf);
        // The locked NinjaNeil tile is greyed and its lock shown; the open PirateJack tile keeps
        // no material and hides its lock.
        Assert.Equal(_grey, _tiles[2].GetComponent<Image>().material);
        Assert.True(Part<Transform>(2, "lock").gameObject.activeSelf);
        Assert.Null(_tiles[3].GetComponent<Image>().material);
        Assert.False(Part<Transform>(3, "lock").gameObject.activeSelf);
        Assert.True(_tiles[1].Selected.enabled);
        // The title is the player name in capitals, and the subtitle puts the locked or unlocked
        // text on a new line.
        Assert.Equal("NINJANEIL", Part<Text>(2, "title").text);
        Assert.Equal("\nlocked", Part<Text>(2, "subtitle").text);
        Assert.Equal("\nopen", Part<Text>(3, "subtitle").text);

        Drag(-300);
        // A drag of -300 ends at 315 degrees, three slots round, which is PirateJack's slot.
        Assert.Equal(315, _carousel.transform.localEulerAngles.y, 3);
        Assert.True(PlayerSelector.IsSelected(PlayerAvatar.PirateJack));
        Assert.True(_tiles[3].Selected.enabled);
        Assert.False(_tiles[1].Selected.enabled);
        Assert.True(Part<Animator>(3, "light").GetBool("selected"));
        Assert.True(_tiles[3].GetComponent<Animator>().GetBool("show"));
        Assert.True(_tiles[1].GetComponent<Animator>().GetBool("hide"));
        Assert.Equal(1, _tiles[3].SelectSound.PlayCount);
        Assert.True(_button.enabled);
        // A tap after the drag does not turn the carousel again.
        Host.Tap(new Vector2(540, 960));
        Host.Frames(2);
        Assert.Equal(315, _carousel.transform.localEulerAngles.y, 3);
        EngineLoop.Run(1);

        // While the finger moves the tap button is invisible.
        Drag(150, () => Assert.Equal(0, _button.image.color.a));
        // Landing on the locked NinjaNeil opens its mission popup and pops the lock, but the
        // selection stays on PirateJack and the tap button turns off.
        Assert.True(popUp.activeSelf);
        Assert.True(Part<Animator>(2, "lock").GetBool("pop"));
        Assert.True(PlayerSelector.IsSelected(PlayerAvatar.PirateJack));
        Assert.False(_button.enabled);

        // In game the chosen avatar's sprites dress the player and the serving hand.
        SceneManager.LoadScene("game_synotra");
        var jack = Host.New("Player").With<Player>(p => p.PlayerAvatar = PlayerAvatar.PirateJack).gameObject;
        jack.With<SpriteRenderer>(r => r.sprite = new Sprite("jack"));
        Host.New("hand_new", jack).With<SpriteRenderer>(r => r.sprite = new Sprite("jack's hand"));
        var s = GameScene.Build();
        // HandSpriteReplacer copies the sprite of the player's hand_new child onto the serving
        // hand.
        s.Ball.Hand.With<HandSpriteReplacer>();
        Host.Frames(1);
        Assert.Equal("jack", s.Player.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("jack's hand", s.Ball.Hand.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void WhileTheCarouselEasesInputWaitsAndADragBeforeThePickCancelsIt()
    {
        var snapped = new List<PlayerAvatar>();
        Action<PlayerAvatar> record = snapped.Add;
        SnapSelector.OnDelayedSnap += record;
        try
        {
            // IgnoreInputWhenSnapping turns off the handler's ReadInput while the carousel eases.
            var input = _splash.With<IgnoreInputWhenSnapping>().GetComponent<StoreInputHandler>();
            _splash.SetActive(true);
            Host.Frames(1);
            var at = new Vector2(540, 960);
            Input.SetTouch(at, TouchPhase.Began);
            Host.Frames(1);
            Input.SetTouch(at, TouchPhase.Moved, new Vector2(-300, 0));
            Host.Frames(1);
            Input.SetTouch(at, TouchPhase.Ended);
            Host.Frames(1);
            Input.SetTouches();
            Host.Frames(1);
            Assert.False(input.ReadInput);
            // Waits up to 120 frames for input to come back, so the check fails instead of
            // hanging.
            for (var i = 0; i < 120 && !input.ReadInput; i++) Host.Frames(1);
            Assert.True(input.ReadInput);

            Input.SetTouch(at, TouchPhase.Began);
            Host.Frames(1);
            Input.SetTouch(at, TouchPhase.Moved, new Vector2(40, 0));
            EngineLoop.Run(1);
            // The second touch cancels the pick pending from the first drag, so no snap is
            // recorded at all.
            Assert.Empty(snapped);
        }
        finally
        {
            SnapSelector.OnDelayedSnap -= record;
        }
    }

    [Theory]
    [InlineData(353, PlayerAvatar.Forehand)]
    [InlineData(7, PlayerAvatar.Forehand)]
    [InlineData(8, PlayerAvatar.WhackBoy)]
    [InlineData(337, PlayerAvatar.NinjaNeil)]
    [InlineData(232, PlayerAvatar.PlayBoy)]
    public void TheCarouselSnapsToTheNearestSlotAndNamesItsAvatar(float angle, PlayerAvatar expected)
    {
        var snapped = new List<PlayerAvatar>();
        Action<PlayerAvatar> record = snapped.Add;
        SnapSelector.OnDelayedSnap += record;
        try
        {
            _splash.SetActive(true);
            Host.Frames(1);
            _carousel.transform.localEulerAngles = new Vector3(0, angle, 0);
            _carousel.GetComponent<CircleSnapper>().SnapToAngle();
            EngineLoop.Run(1);
            Assert.Equal(new[] {expected}, snapped);
            // 337 lies 7 from 330 and 8 from 345, so it snaps to 330, which is 360 - 15 × 2. 7
            // snaps back to 0, while 8 goes on to the 15-degree slot.
            Assert.Equal((360 - 15 * (int) expected) % 360, _carousel.transform.localEulerAngles.y, 3);
        }
        finally
        {
            SnapSelector.OnDelayedSnap -= record;
        }
    }

    [Theory]
    [InlineData(-1, 0)]
    [InlineData(3, 3)]
    public void ThePickerOpensOnTheStoredSelectionOrTheStartingAvatar(int stored, int expected)
    {
        // -1 stores nothing, so the picker opens on tile 0 at 0 degrees. A stored 3 opens at 360 -
        // 45 = 315 degrees.
        if (stored >= 0) PlayerSelector.Select((PlayerAvatar) stored);
        _splash.SetActive(true);
        Host.Frames(1);
        Assert.Equal(new[] {expected}, Enumerable.Range(0, 4).Where(i => _tiles[i].Selected.enabled));
        Assert.True(Part<Animator>(expected, "light").GetBool("selected"));
        Assert.True(_tiles[expected].GetComponent<Animator>().GetBool("show"));
        Assert.Equal((360 - 15 * expected) % 360, _carousel.transform.localEulerAngles.y, 3);
    }
}
