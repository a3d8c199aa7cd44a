/*
 * Places and animates the serving hand in response to Player events. OnPlayerServing turns its
 * Animator off, picks the throw trigger for the mode and side, and moves it to the server's y.
 * OnServe turns the Animator back on and fires that trigger. OnPlayerJump deactivates the object.
 */
using JetBrains.Annotations;
using UnityEngine;

public class Hand : MonoBehaviour
{
    private string _trigger = "throw_ball_up";
    public float Player2Y;
    private float _player1Y = -0.345f;

    [UsedImplicitly]
    private void OnEnable()
    {
        Player.OnPlayerJump += PlayerJumpHandler;
        Player.OnPlayerServing += PlayerServingHandler;
        Player.OnServe += ServeHandler;
    }

    [UsedImplicitly]
    private void OnDisable()
    {
        Player.OnPlayerJump -= PlayerJumpHandler;
        Player.OnPlayerServing -= PlayerServingHandler;
        Player.OnServe -= ServeHandler;
    }

    private void ServeHandler()
    {
        GetComponent<Animator>().enabled = true;
        GetComponent<Animator>().SetTrigger(_trigger);
    }

    private void PlayerJumpHandler()
    {
        // Deactivating runs OnDisable, so the hand hears no Player events until it is enabled
        // again.
        gameObject.SetActive(false);
    }

    private void PlayerServingHandler(bool isplayerone, GameObject player)
    {
        // Kept off until ServeHandler turns it back on just before setting the trigger.
        GetComponent<Animator>().enabled = false;

        if (Player.IsSinglePlayer)
        {
            _trigger = "throw_ball_up";
        }
        else
        {
            // In two-player games player one throws up and player two throws down.
            _trigger = isplayerone ? "throw_ball_up_2_players" : "throw_ball_down";
        }

        // Player one uses a fixed local y and player two uses the Inspector value Player2Y.
        float y = isplayerone ? _player1Y : Player2Y;
        Vector2 pos = GetComponent<Transform>().localPosition;
        pos.y = y;
        Debug.Log(pos);
        GetComponent<Transform>().localPosition = pos;
    }
}
