/*
 * Ends a boss game once a ball miss and its listeners are done, by firing game over through Score
 * with a score of 0 and no win.
 */
using UnityEngine;

public class BossGameoverListener : MonoBehaviour {
    private void OnEnable() {
        MissionEvents.OnBallMissAndListenersDone += FireOnGameOverEvent;
    }

    private void OnDisable() {
        MissionEvents.OnBallMissAndListenersDone -= FireOnGameOverEvent;
    }

    private static void FireOnGameOverEvent() {
        Score.FireOnGameOver(0, false);
    }
}
