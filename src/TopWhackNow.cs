/*
 * Switches between two hint texts held as the first two children, showing at most one at a time.
 * The top-whack text appears when the wall can be exploded, and the singularity text replaces it
 * on a singularity trail. Both hide when exploding stops being possible or TextHider broadcasts.
 * On game over the whole object deactivates, which also unsubscribes it from every event.
 */
using UnityEngine;

public class TopWhackNow : MonoBehaviour
{
    private GameObject _topWhackText;
    private GameObject _singularityBallText;

    void Awake()
    {
        // Child order is part of the setup: index 0 must be the top-whack text and index 1 the
        // singularity text, so at least two children must exist.
        _topWhackText = transform.GetChild(0).gameObject;
        _singularityBallText = transform.GetChild(1).gameObject;
    }

    void OnEnable()
    {
        WallExploder.OnCanExplode += ShowText;
        WallExploder.OnNotCanExplode += HideText;
        TextHider.OnHideTexts += HideText;
        Score.OnGameOver += DisableSelf;
        Ball.OnSingularityTrail += ShowSingularityText;
    }

    void OnDisable()
    {
        WallExploder.OnCanExplode -= ShowText;
        WallExploder.OnNotCanExplode -= HideText;
        TextHider.OnHideTexts -= HideText;
        Score.OnGameOver -= DisableSelf;
        Ball.OnSingularityTrail -= ShowSingularityText;
    }

    private void ShowSingularityText()
    {
        _topWhackText.SetActive(false);
        _singularityBallText.SetActive(true);
    }

    private void ShowText()
    {
        _singularityBallText.SetActive(false);
        _topWhackText.SetActive(true);
    }

    private void HideText()
    {
        _topWhackText.SetActive(false);
        _singularityBallText.SetActive(false);
    }

    private void DisableSelf(int finalscore, bool didwin)
    {
        gameObject.SetActive(false);
    }
}
