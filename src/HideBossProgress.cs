/*
 * Destroys this object as soon as WallExploder.OnCanExplode or Score.OnGameOver fires.
 */
using UnityEngine;

public class HideBossProgress : MonoBehaviour
{
    private void OnEnable()
    {
        WallExploder.OnCanExplode += DestroySelf;
        Score.OnGameOver += DestroySelf;
    }

    private void OnDisable()
    {
        WallExploder.OnCanExplode -= DestroySelf;
        Score.OnGameOver -= DestroySelf;
    }


    /// <summary>
    /// Overload that lets an event with an int and bool payload share the handler; both arguments
    /// are ignored.
    /// </summary>
    private void DestroySelf(int finalscore, bool didwin)
    {
        DestroySelf();
    }

    private void DestroySelf()
    {
        Destroy(gameObject);
    }
}
