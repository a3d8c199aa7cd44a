/*
 * Keeps a persisted count of game-count increases that arrive from 22:00 to midnight, local time,
 * and unlocks the avatar at ten; a ball miss just ends listening.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

public class AnarchyGirlMission : MissionListener
{
    private const string CounterKey = "AnarchyGameCountKey";

    [UsedImplicitly]
    protected new void Awake()
    {
        base.Awake();
    }

    [UsedImplicitly]
    void OnEnable()
    {
        GameCounter.OnGameCountIncr += GameCountIncrHandler;
        base.OnEnable();
    }

    [UsedImplicitly]
    void OnDisable()
    {
        GameCounter.OnGameCountIncr -= GameCountIncrHandler;
        base.OnDisable();
    }

    protected override void BallMissHandler()
    {
        DoneListening();
    }

    private void GameCountIncrHandler(int count)
    {
        int counterNum = PlayerPrefs.GetInt(CounterKey);
        // Earlier games leave the count unchanged; e.g. a stored 9 becomes 10, and completes, only
        // on a game ending at 22:00 or later.
        if (DateTime.Now.Hour < 22) return;
        counterNum += 1;
        PlayerPrefs.SetInt(CounterKey, counterNum);
        PlayerPrefs.Save();
        if (counterNum < 10) return;
        CompleteMission();
    }
}
