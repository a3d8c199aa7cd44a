/*
 * Keeps a single, scene-surviving record of the last boss victory. DefeatedBosses events set which
 * boss was beaten and whether it was the impossible one. Other code reads this through Instance
 * and clears it with ResetCompletedBoss.
 */
using UnityEngine;

public class CompletedBossState : MonoBehaviour {
    public static CompletedBossState Instance;
    public bool IsTest;
    public Boss TestBoss;
    public bool TestImpossible;

    private Boss _completedBoss;
    private bool _isComplete;
    private bool _isImpossibleComplete;

    /// <summary>
    /// Clears only the completion flag. CompletedBoss and IsImpossibleComplete keep their last
    /// values.
    /// </summary>
    public void ResetCompletedBoss() {
        _isComplete = false;
    }

    public Boss CompletedBoss {
        get { return _completedBoss; }
    }

    public bool IsComplete {
        get { return _isComplete; }
    }

    public bool IsImpossibleComplete {
        get { return _isImpossibleComplete; }
    }

    /// <summary>
    /// The first instance becomes Instance and survives scene loads. Any later copy destroys its
    /// own GameObject and stops there.
    /// </summary>
    void Awake() {
        if (Instance == null) {
            Instance = this;
        } else if (Instance != this) {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    void OnEnable() {
        DefeatedBosses.OnBossDefeated += SaveBossCompleted;
        DefeatedBosses.OnImpossibleDefeated += SaveImpossibleCompleted;
    }

    void OnDisable() {
        DefeatedBosses.OnBossDefeated -= SaveBossCompleted;
        DefeatedBosses.OnImpossibleDefeated -= SaveImpossibleCompleted;
    }


    private void Start() {
        // In test mode, TestBoss is marked complete at startup, with TestImpossible as the
        // impossible flag, and an error is logged.
        if (!IsTest) {
            return;
        }
        Debug.LogError("CompletedBossState - Disable IsTest before building!");

        _completedBoss = TestBoss;
        _isImpossibleComplete = TestImpossible;
        _isComplete = true;
    }

    private void SaveBossCompleted(Boss boss) {
        _completedBoss = boss;
        _isImpossibleComplete = false;
        _isComplete = true;
    }

    /// <summary>
    /// An impossible victory is always recorded as Boss.Blackout.
    /// </summary>
    private void SaveImpossibleCompleted() {
        _completedBoss = Boss.Blackout;
        _isImpossibleComplete = true;
        _isComplete = true;
    }
} 
