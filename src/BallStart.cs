/*
 * Moves this object to the serving player's start point each time a serve begins. It uses
 * PlayerOneStart for player one and PlayerTwoStart otherwise.
 */
using JetBrains.Annotations;
using UnityEngine;

public class BallStart : MonoBehaviour
{
    public Transform PlayerOneStart;
    public Transform PlayerTwoStart;

    [UsedImplicitly]
    private void OnEnable()
    {
        Player.OnPlayerServing += PlayerServingHandler;
    }

    [UsedImplicitly]
    private void OnDisable()
    {
        Player.OnPlayerServing -= PlayerServingHandler;
    }

    private void PlayerServingHandler(bool isplayerone, GameObject player)
    {
        if (isplayerone)
            GetComponent<Transform>().position = PlayerOneStart.position;
        else
            GetComponent<Transform>().position = PlayerTwoStart.position;
    }
}
