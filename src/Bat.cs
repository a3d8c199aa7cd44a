/*
 * On start, passes the four bat sprite renderers, in the order resting then whack 1, 2 and 3, to
 * listeners that may restyle them.
 */
using JetBrains.Annotations;
using UnityEngine;

public class Bat : MonoBehaviour
{
    public delegate void BatStartAction(SpriteRenderer[] batSprites);
    public static event BatStartAction OnBatStart;

    public SpriteRenderer BatResting;
    public SpriteRenderer BatWhack1;
    public SpriteRenderer BatWhack2;
    public SpriteRenderer BatWhack3;

    [UsedImplicitly]
    private void Start()
    {
        if (OnBatStart == null)
            return;

        var batSprites = new [] {BatResting, BatWhack1, BatWhack2, BatWhack3};

        if (OnBatStart != null)
            OnBatStart(batSprites);
    }
}
