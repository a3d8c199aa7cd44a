/*
 * Hides every background except the one expected for the player's level, checked each time the
 * game count rises, with a test switch that keeps one chosen background. Awake fixes the level
 * from the total score. Each GameCounter increment computes the expected type, and a Bg whose Type
 * differs deactivates its object.
 */
using assets.scripts;
using JetBrains.Annotations;
using UnityEngine;

public class Bg : MonoBehaviour {
    public BgType Type;
    public bool OnForTest;

    private static event Testing OnTesting;
    private const int NumOfTurnsPerBg = 3;
    private int _level;
    private bool _isMaxLevel;

    private static readonly System.Array BgTypeValues = System.Enum.GetValues(typeof(BgType));

    [UsedImplicitly]
    private void Awake() {
        int totalScore = TotalScoreCounter.GetTotalScore();
        _level = LevelsMap.GetLevelNum(totalScore);
        _isMaxLevel = LevelsMap.IsMaxLevel(_level);
    }

    [UsedImplicitly]
    private void OnEnable() {
        GameCounter.OnGameCountIncr += GameCountIncrHandler;
        OnTesting += TestingHandler;
    }

    [UsedImplicitly]
    private void OnDisable() {
        GameCounter.OnGameCountIncr -= GameCountIncrHandler;
        OnTesting -= TestingHandler;
    }

    private void GameCountIncrHandler(int count) {
        // Below the max level the type is fixed by level; at the max level it cycles through all
        // types by game count.
        BgType bgType = _isMaxLevel ? GetCurrBgTypeInLoop(count) : GetCurrBgTypeFromLevel(_level);
        if (Type == bgType || OnForTest) {
            return;
        }

        gameObject.SetActive(false);
    }

    private static BgType GetCurrBgTypeFromLevel(int level) {
        // Levels start at 1, so level 1 maps to index 0; with five types, level 6 wraps back to
        // index 0.
        int index = (level - 1) % BgTypeValues.Length;
        return (BgType) BgTypeValues.GetValue(index);
    }

    private static BgType GetCurrBgTypeInLoop(int count) {
        // Each type lasts NumOfTurnsPerBg games in a cycle of 5 * 3 = 15: count 7 gives 7 % 15 =
        // 7, then 7 / 3 = 2, the third type.
        int index = count % (BgTypeValues.Length * NumOfTurnsPerBg) / NumOfTurnsPerBg;
        return (BgType) BgTypeValues.GetValue(index);
    }

    private void TestingHandler() {
        if (OnForTest) {
            return;
        }

        gameObject.SetActive(false);
    }

    [UsedImplicitly]
    private void Start() {
        if (!OnForTest) {
            return;
        }

        // A Bg marked OnForTest raises this in Start, and every other enabled Bg then deactivates
        // in TestingHandler.
        if (OnTesting != null) {
            OnTesting();
        }
    }

    public enum BgType {
        DormedorGreen,
        OuterSpace,
        RedChina,
        BlueCastle,
        PurpleCity
    }

    private delegate void Testing();
}
