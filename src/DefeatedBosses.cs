/*
 * Records boss defeats and the impossible-mode win as PlayerPrefs flags, one key per Boss value
 * made by prefixing its enum name, and raises the matching event after each save.
 */
using System;
using UnityEngine;

public static class DefeatedBosses
{
    private const string ImpossibleDefeatedKey = "ImpossibleDefeated";
    private const string BossDefeatedKeyPrefix = "BossDefeated";
    public static event Action<Boss> OnBossDefeated;
    public static event Action OnImpossibleDefeated;

    public static bool IsDefeated(Boss boss)
    {
        // A missing key reads as 0, so a boss never recorded counts as not defeated.
        return PlayerPrefs.GetInt(BossDefeatedKeyPrefix + boss) == 1;
    }

    public static bool IsImpossibleModeDefeated()
    {
        return PlayerPrefs.GetInt(ImpossibleDefeatedKey) == 1;
    }

    public static void SaveBossDefeated(Boss boss)
    {
        PlayerPrefs.SetInt(BossDefeatedKeyPrefix + boss, 1);
        PlayerPrefs.Save();

        if (OnBossDefeated != null) OnBossDefeated(boss);
    }

    public static void SaveImpossibleModeDefeated()
    {
        PlayerPrefs.SetInt(ImpossibleDefeatedKey, 1);
        PlayerPrefs.Save();

        if (OnImpossibleDefeated != null) OnImpossibleDefeated();
    }

    /// <summary>
    /// Writes 0 for every Boss value instead of deleting the keys, and raises neither event.
    /// </summary>
    public static void ResetAllBossesDefeated()
    {
        foreach (Boss boss in Enum.GetValues(typeof(Boss)))
        {
            PlayerPrefs.SetInt(BossDefeatedKeyPrefix + boss, 0);
        }
        PlayerPrefs.SetInt(ImpossibleDefeatedKey, 0);
        PlayerPrefs.Save();
    }
}
