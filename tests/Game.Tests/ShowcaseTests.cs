/*
 * Exercises the showcase helpers: circle placement, a target walker, aiming at an attacker, a
 * limited move button, egg placement, effect toggles, and object enablers and destroyers. Objects
 * are configured while inactive and activated together; frames then advance before positions and
 * particle settings are compared.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShowcaseTests
{
    public ShowcaseTests()
    {
        EngineLoop.Reset();
    }

    private static GameObject At(string name, Vector3 position)
    {
        var go = Host.New(name);
        go.transform.position = position;
        return go;
    }

    private static void Near(Vector3 expected, Vector3 actual)
    {
        // Floats from trigonometry rarely match exactly, so vectors count as equal within 0.001,
        // with both shown on failure.
        Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);
    }

    [Fact]
    public void ShowcasePlacesACircleWalksTargetsAimsAndMovesWithinLimits()
    {
        var orb = Host.New("Orb");
        var circle = At("Circle", new Vector3(1, 0, 0));
        // The asserts expect child i at the centre plus RadiusSize times (sin 90°·i, 0, cos
        // 90°·i). With radius 2 around (1,0,0), child 0 sits at (1,0,2) and child 1 at (3,0,0).
        circle.With<CircleInstantiator>(c =>
        {
            c.RadiusSize = 2;
            c.ObjectsToCreate = new List<GameObject> {orb, orb, orb, orb};
        });
        var walker = At("Walker", new Vector3(5, 5, 5));
        // Starting from (5,5,5) at speed 30, four frames are expected to bring the walker onto T2,
        // and four more to (0.5, 0, 0), midway between T0 and T1.
        walker.With<autoTarget>(a =>
        {
            a.speed = 30;
            a.targets = new[] {At("T0", Vector3.zero).transform, At("T1", Vector3.right).transform, At("T2", new Vector3(1, 1)).transform};
        });
        // The attacker is 10 units from the origin (6² + 8² = 100). The locator's forward is
        // therefore (6, 0, 8) / 10 = (0.6, 0, 0.8), and the shape radius is expected to be 10.
        var attacker = At("Attacker", new Vector3(6, 0, 8)).transform;
        var locator = Host.New("Locator");
        var master = Host.New("Master", Host.New("Holder", locator));
        var ps = master.With<ParticleSystem>();
        var main = ps.main;
        main.startLifetimeMultiplier = 2;
        locator.With<locateAttacker>(l => l.attacker = attacker.gameObject);
        // Looking from (0,0,8) to (6,0,8) points straight along +x.
        var looker = At("Looker", new Vector3(0, 0, 8));
        looker.With<lookAtTarget>(l => l.attacker = attacker);
        var moved = Host.New("Moved");
        moved.With<moveLimit>();
        // Two presses of 4 along x would reach 8, but the asserts expect x to stop at 6 under
        // moveLimit.
        var button = Host.New("MoveButton").With<moveButton>(b =>
        {
            b.objectTransform = moved.transform;
            b.translate = new Vector3(4, 0, 0);
        });
        // The egg is expected to land at z 0, within 2 of its start on x and y.
        var egg = At("Egg", new Vector3(3, 3, 3));
        egg.With<Egg>();
        foreach (var go in new[] {circle, walker, locator, looker, moved, button.gameObject, egg}) go.SetActive(true);

        Host.Frames(4);
        Assert.Equal(4, circle.transform.childCount);
        Near(new Vector3(1, 0, 2), circle.transform.GetChild(0).position);
        Near(new Vector3(3, 0, 0), circle.transform.GetChild(1).position);
        Near(new Vector3(-1, 0, 0), circle.transform.GetChild(3).position);
        Near(new Vector3(1, 1, 0), walker.transform.position);
        Near(new Vector3(0.6f, 0, 0.8f), locator.transform.forward);
        Assert.Equal(270, master.transform.localEulerAngles.y, 2);
        Assert.Equal(10, ps.shape.radius, 3);
        Assert.Equal(-5.5f, ps.main.startSpeedMultiplier, 3);
        Near(Vector3.right, looker.transform.forward);
        Assert.Equal(0, egg.transform.position.z);
        Assert.InRange(egg.transform.position.x, 1, 5);
        Assert.InRange(egg.transform.position.y, 1, 5);
        Assert.NotEqual(new Vector3(3, 3, 0), egg.transform.position);

        // Radius 3 moves child 1 to (4,0,0), and the count stays at 4.
        circle.GetComponent<CircleInstantiator>().RadiusSize = 3;
        button.onButton();
        button.onButton();
        Host.Frames(4);
        Assert.Equal(4, circle.transform.childCount);
        Near(new Vector3(4, 0, 0), circle.transform.GetChild(1).position);
        Near(new Vector3(0.5f, 0, 0), walker.transform.position);
        Near(new Vector3(6, 0, 0), moved.transform.localPosition);
    }

    [Fact]
    public void EffectButtonsSwitchParticlesAndHelpersWakeOrRemoveObjects()
    {
        var effect = Host.New("Effect");
        var effectPs = effect.With<ParticleSystem>();
        var toggle = Host.New("Toggle", effect).With<Toggle>();
        var loop = effect.With<EffectButtonLoop>(e =>
        {
            e.button = "";
            e.myToggle = toggle;
            e.ps = effectPs;
        });
        var magic = Host.New("Magic");
        var magicPs = magic.With<ParticleSystem>();
        var magicButton = magic.With<magicEffectButton>(m => m.button = "m");
        var removed = Host.New("Removed", magic);
        var stripped = magic.With<SpriteRenderer>();
        var shown = Host.New("Shown");
        var helpers = Host.New("Helpers");
        helpers.With<Destroyer>(d =>
        {
            d.GameObjects = new[] {removed};
            d.Components = new Component[] {stripped};
        });
        helpers.With<Enabler>(e => e.GameObjects = new[] {shown});
        helpers.With<DummyScript>();
        helpers.With<TestScript>();
        // Console output is captured while the helpers start, because the log is checked for their
        // messages at the end. It is restored in finally so later tests write normally.
        var console = System.Console.Out;
        var log = new StringWriter();
        System.Console.SetOut(log);
        try
        {
            effect.SetActive(true);
            magic.SetActive(true);
            helpers.SetActive(true);
            Host.Frames(1);
        }
        finally
        {
            System.Console.SetOut(console);
        }
        // The toggle starts off, so emission is off; offOnButton makes emission follow
        // toggle.isOn.
        Assert.False(effectPs.emission.enabled);
        toggle.isOn = true;
        loop.offOnButton();
        Assert.True(effectPs.emission.enabled);
        toggle.isOn = false;
        loop.offOnButton();
        Assert.False(effectPs.emission.enabled);

        // The magic system stays idle until its button is pressed.
        Assert.False(magicPs.IsAlive());
        magicButton.offOnButton();
        Assert.True(magicPs.isPlaying);

        // One frame was enough for Destroyer to remove both the child object and the sprite
        // renderer.
        Assert.True(removed == null);
        Assert.True(magic.GetComponent<SpriteRenderer>() == null);
        Assert.True(shown.activeSelf);
        // Shown follows the helpers' active state, so disabling them hides it.
        helpers.SetActive(false);
        Assert.False(shown.activeSelf);
        Assert.Contains("dummy", log.ToString());
        Assert.Contains("I AM AN OBJECT", log.ToString());
    }

    [Fact]
    public void MagicButtonStopsItsSparksAndWaitsForThemToDie()
    {
        var magic = Host.New("Magic");
        var root = magic.With<ParticleSystem>();
        var sparks = Host.New("Sparks", magic).With<ParticleSystem>();
        var button = magic.With<magicEffectButton>(m => m.button = "m");
        magic.SetActive(true);
        Host.Frames(1);
        // The child system starts idle; one press plays the root and the sparks together.
        Assert.False(sparks.isPlaying);
        button.offOnButton();
        Assert.True(root.isPlaying && sparks.isPlaying);
        root.Stop(false); // the root's particles die out first
        button.offOnButton();
        Assert.False(root.isPlaying); // ignored while the sparks live
    }

    [Fact]
    public void AKeyFlipsTheEffectThroughItsToggle()
    {
        var effect = Host.New("Effect");
        var ps = effect.With<ParticleSystem>();
        var toggle = Host.New("Toggle", effect).With<Toggle>();
        var loop = effect.With<EffectButtonLoop>(e =>
        {
            e.button = "e";
            e.myToggle = toggle;
            e.ps = ps;
        });
        toggle.onValueChanged.AddListener(on => loop.offOnButton()); // wired as in the showcase scene
        effect.SetActive(true);
        Host.Frames(1);
        // The key acts through the toggle: flipping it fires onValueChanged, which calls
        // offOnButton, which reads the new isOn.
        Input.PressKey("e");
        Host.Frames(2); // down for one frame only
        Assert.True(toggle.isOn && ps.emission.enabled);
        // A second press flips the toggle back and turns emission off.
        Input.PressKey("e");
        Host.Frames(1);
        Assert.False(ps.emission.enabled);
    }
}
