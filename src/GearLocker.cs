/*
 * Tracks which bat and ball sprites the player has unlocked, storing each as a PlayerPrefs integer
 * keyed by the enum value's name. The per-sprite checks and writes feed the set-building queries
 * and the all-unlocked test, which scan every enum value.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

public class GearLocker : MonoBehaviour {
    public static bool IsLocked(assets.scripts.BatSprite batSprite) {
        // The none value always counts as unlocked, so it never appears in LockedBats or blocks
        // UnlockedAll.
        if (batSprite == assets.scripts.BatSprite.none) {
            return false;
        }

        // A key that was never written reads as 0, so every sprite starts locked until Unlock
        // stores 1. Any nonzero stored value counts as unlocked.
        return PlayerPrefs.GetInt(batSprite.ToString()) == 0;
    }

    public static void Unlock(assets.scripts.BatSprite batSprite) {
        PlayerPrefs.SetInt(batSprite.ToString(), 1);
        // Save writes the change to storage right away instead of waiting for the application to
        // quit.
        PlayerPrefs.Save();
    }

    public static bool IsLocked(assets.scripts.BallSprite ballSprite) {
        if (ballSprite == assets.scripts.BallSprite.none) {
            return false;
        }

        return PlayerPrefs.GetInt(ballSprite.ToString()) == 0;
    }

    public static void Unlock(assets.scripts.BallSprite ballSprite) {
        PlayerPrefs.SetInt(ballSprite.ToString(), 1);
        PlayerPrefs.Save();
    }

    public static HashSet<assets.scripts.BatSprite> LockedBats() {
        var lockedBats = new HashSet<assets.scripts.BatSprite>();
        // GetValues lists every declared value, including none, which IsLocked then filters out.
        var batSprites = System.Enum.GetValues(typeof(assets.scripts.BatSprite)).Cast<assets.scripts.BatSprite>();
        foreach (var batSprite in batSprites) {
            if (IsLocked(batSprite)) {
                lockedBats.Add(batSprite);
            }
        }
        return lockedBats;
    }

    public static HashSet<assets.scripts.BallSprite> LockedBalls() {
        var lockedBalls = new HashSet<assets.scripts.BallSprite>();
        var ballSprites = System.Enum.GetValues(typeof(assets.scripts.BallSprite)).Cast<assets.scripts.BallSprite>();
        foreach (var ballSprite in ballSprites) {
            if (IsLocked(ballSprite)) {
                lockedBalls.Add(ballSprite);
            }
        }
        return lockedBalls;
    }

    /// <summary>
    /// Balls are checked before bats, and the method returns false at the first locked sprite. It
    /// returns true only when no value of either enum is locked.
    /// </summary>
    public static bool UnlockedAll() {
        var ballSprites = System.Enum.GetValues(typeof(assets.scripts.BallSprite)).Cast<assets.scripts.BallSprite>();
        foreach (var ballSprite in ballSprites) {
            if (IsLocked(ballSprite)) {
                return false;
            }
        }
        var batSprites = System.Enum.GetValues(typeof(assets.scripts.BatSprite)).Cast<assets.scripts.BatSprite>();
        foreach (var batSprite in batSprites) {
            if (IsLocked(batSprite)) {
                return false;
            }
        }
        Debug.Log("Gear.UnlockedAll == true");
        return true;
    }
}
