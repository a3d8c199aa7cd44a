/*
 * Writes a boss title into this object's Text on the splash screen, when NextBossSelector selects
 * a boss, and on the boss screen, when BossScreenState changes. Both handlers drop their extra
 * arguments and share SetBossName.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BossNameSelector : MonoBehaviour {
    private void OnEnable() {
        NextBossSelector.OnBossSelected += SetBossNameSplashScreen;
        BossScreenState.OnStateChange += SetBossNameBossScreen;
    }

    private void OnDisable() {
        NextBossSelector.OnBossSelected -= SetBossNameSplashScreen;
        BossScreenState.OnStateChange -= SetBossNameBossScreen;
    }

    private void SetBossNameSplashScreen(Boss boss, bool isimpossiblemode, bool islocked) {
        SetBossName(boss, isimpossiblemode);
    }

    private void SetBossNameBossScreen(BossScreenState.State state, Boss boss, bool isImpossibleMode) {
        SetBossName(boss, isImpossibleMode);
    }

    private void SetBossName(Boss boss, bool isimpossiblemode) {
        Text bossNameText = GetComponent<Text>();

        // Impossible mode overrides any boss with one title.
        if (isimpossiblemode) {
            bossNameText.text = "IMPOSSIBLE MODE";
            return;
        }

        switch (boss) {
            case Boss.ZigZag:
                bossNameText.text = "Beat THE ZIGZAG!";
                break;
            case Boss.Blackout:
                bossNameText.text = "Beat THE VOID!";
                break;
            case Boss.Portals:
                bossNameText.text = "Beat THE PORTALS!";
                break;
            case Boss.Curves:
                bossNameText.text = "Beat THE BENDER!";
                break;
            case Boss.Hungry:
                bossNameText.text = "Beat THE HUNGER!";
                break;
            case Boss.Flipper:
                bossNameText.text = "Beat THE FLIPPER!";
                break;
            case Boss.Cerberus:
                bossNameText.text = "Beat THE DOGS!";
                break;
            case Boss.Cannon:
                bossNameText.text = "Beat THE LASERS!";
                break;
            // Each Boss member needs its own case; a member without one throws
            // ArgumentOutOfRangeException when its title is set.
            default:
                throw new ArgumentOutOfRangeException("boss", boss, null);
        }
    }
}
