/*
 * Stores the selected bat as the enum member's name in PlayerPrefs and announces each selection
 * through OnBatSelected.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;
using assets.scripts;

public class BatSelector : MonoBehaviour
{
    public delegate void SelectedAction(BatSprite selectedBat);

    public static event SelectedAction OnBatSelected;

    public BatSprite TestingBat;
    public bool SetBatInEditor;

    private const string SelectedBatNameKey = "i_like_ike";

    [UsedImplicitly]
    private void Awake()
    {
        if (SetBatInEditor)
            Select(TestingBat);
    }

    public int GetSelectedAvatarIndex()
    {
        // Returns the enum's numeric value for the stored bat.
        return (int) GetSelectedBatFromDb();
    }

    public static void Select(BatSprite batSprite)
    {
        PlayerPrefs.SetString(SelectedBatNameKey, batSprite.ToString());
        PlayerPrefs.Save();

        if(OnBatSelected != null)
            OnBatSelected(batSprite);
    }

    public static bool IsSelected(BatSprite batSprite)
    {
        return batSprite == GetSelectedBatFromDb();
    }

    public static BatSprite GetSelectedBatFromDb()
    {
        string valueString = PlayerPrefs.GetString(SelectedBatNameKey);
        // With no saved value the result is HappyFace. A stored string that is not a BatSprite
        // name makes Enum.Parse throw.
        return String.IsNullOrEmpty(valueString)
            ? BatSprite.HappyFace
            : (BatSprite) Enum.Parse(typeof (BatSprite), valueString);
    }
}
