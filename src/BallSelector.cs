/*
 * Stores the selected ball as the enum member's name in PlayerPrefs and announces each selection
 * through OnBallSelected.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;
using assets.scripts;

public class BallSelector : MonoBehaviour
{
    public delegate void SelectedAction(BallSprite selectedBall);

    public static event SelectedAction OnBallSelected;

    public BallSprite TestingBall;
    public bool SetInEditor;

    private const string SelectedBallNameKey = "a_man_on_da_moon";

    [UsedImplicitly]
    private void Awake()
    {
        if (SetInEditor)
            Select(TestingBall);
    }

    public int GetSelectedAvatarIndex()
    {
        // Returns the enum's numeric value for the stored ball.
        return (int) GetSelectedFromDb();
    }

    public static void Select(BallSprite ballSprite)
    {
        // Saved at once, so the choice persists even if the app closes right after.
        PlayerPrefs.SetString(SelectedBallNameKey, ballSprite.ToString());
        PlayerPrefs.Save();

        if (OnBallSelected != null)
            OnBallSelected(ballSprite);
    }

    public static bool IsSelected(BallSprite ballSprite)
    {
        return ballSprite == GetSelectedFromDb();
    }

    public static BallSprite GetSelectedFromDb()
    {
        string valueString = PlayerPrefs.GetString(SelectedBallNameKey);
        // With no saved value the result is HappyFace. A stored string that is not a BallSprite
        // name makes Enum.Parse throw.
        return String.IsNullOrEmpty(valueString)
            ? BallSprite.HappyFace
            : (BallSprite) Enum.Parse(typeof (BallSprite), valueString);
    }
}
