/*
 * Keeps its Text hidden until the ball hits a bat, then enables it; nothing here hides it again.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

public class TwoPlayerScoreText : MonoBehaviour {

    [UsedImplicitly]
    void OnEnable()
    {
        Ball.OnHitBat += BallHitBatHandler;
    }

    [UsedImplicitly]
    void OnDisable()
    {
        Ball.OnHitBat -= BallHitBatHandler;
    }

    private void BallHitBatHandler(int whackComboCounter, Transform ball)
    {
        GetComponent<Text>().enabled = true;
    }
}
