/*
 * Picks the next boss whenever a power-up becomes active and broadcasts the choice with
 * impossible-mode and locked flags, or sends a no-boss event once impossible mode is defeated. The
 * test fields replace this path with fixed values.
 */
using System;
using UnityEngine;

public class NextBossSelector : MonoBehaviour
{
    public delegate void BossSelected(Boss boss, bool isImpossibleMode, bool isLocked);
    public static event BossSelected OnBossSelected;
    public static event Action OnNoBossSelected;

    public bool IsTest;
    public Boss TestBoss;
    public bool TestIsImpossible;
    public bool TestIsLocked;
    public bool TestNoBoss;

    void OnEnable()
    {
        PowerUps.OnPowerUpActive += SelectNextBoss;
    }

    void OnDisable()
    {
        PowerUps.OnPowerUpActive -= SelectNextBoss;
    }

    private void SelectNextBoss(PowerUps.Type powerUp, DateTime startTime)
    {
        if (IsTest) {
            HandleTestLogic();
            return;
        }

        if (DefeatedBosses.IsImpossibleModeDefeated()) {
            if (OnNoBossSelected != null) OnNoBossSelected();
            return;
        }

        // Locked whenever a power-up other than None is active.
        var isLocked = !(powerUp == PowerUps.Type.None);

        Boss nextBoss;
        bool isImpossible;
        SelectNextUndefeatedBoss(out nextBoss, out isImpossible);

        if (OnBossSelected != null) OnBossSelected(nextBoss, isImpossible, isLocked);
    }

    private static void SelectNextUndefeatedBoss(out Boss nextBoss, out bool isImpossible) 
    {
        // Takes the first undefeated boss in BossOrder; e.g. if the first two are defeated, the
        // third is picked with isImpossible false.
        foreach (var boss in BossOrder.Instance.Bosses)
        {
            if (DefeatedBosses.IsDefeated(boss)) continue;
            nextBoss = boss;
            isImpossible = false;
            return;
        }

        // With every boss defeated, Blackout is offered in impossible mode.
        nextBoss = Boss.Blackout;
        isImpossible = true;
        return;
    }

    void HandleTestLogic()
    {
        Debug.LogError("NextBossSelector is on for test! Disable IsTest before bulding!");
        // TestNoBoss takes precedence over the other test fields.
        if (TestNoBoss) 
        {
            if (OnNoBossSelected != null) OnNoBossSelected();
            return;
        }

        if (OnBossSelected != null) OnBossSelected(TestBoss, TestIsImpossible, TestIsLocked);
    }
}
