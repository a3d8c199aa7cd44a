/*
 * Plays the assigned miss sound whenever a collider tagged exactly "ball" enters this trigger.
 */
using JetBrains.Annotations;
using UnityEngine;

public class PlaySoundOnBallHit : MonoBehaviour
{
    public AudioSource MissSound;

    [UsedImplicitly]
    void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.gameObject.tag == "ball")
        {
            MissSound.Play();
        }
    }
}
