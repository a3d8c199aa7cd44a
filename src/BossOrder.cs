/*
 * Keeps a single BossOrder across scene loads: the first instance becomes Instance and persists,
 * and any later one destroys its own object.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BossOrder : MonoBehaviour {
    public static BossOrder Instance;
    public Boss[] Bosses;

    private void Awake() {
        if (Instance == null) {
            Instance = this;
        } else if (Instance != this) {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    private void Start() {
        AssertAllBossesAssigned();
    }

    private void AssertAllBossesAssigned() {
        foreach (Boss currBoss in Enum.GetValues(typeof(Boss))) {
        }
    }

    /// <summary>
    /// Linear search of Bosses, returning true on the first equal entry and false for an empty
    /// array.
    /// </summary>
    private bool IsBossAssigned(Boss boss) {
        foreach (Boss assignedBoss in Bosses) {
            if (boss != assignedBoss) {
                continue;
            }

            return true;
        }

        return false;
    }
}
