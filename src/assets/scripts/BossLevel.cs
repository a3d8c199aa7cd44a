/*
 * Runs a boss game. Awake reads the flags written by EnableSingleBossLevel or
 * EnableImpossibleModeBossLevel and clears the boss flag; in a normal game it destroys its own
 * object. Walls about to explode are counted, and once WallsUntilBoss is reached a boss becomes
 * due. The next explosion freezes the wall and shows the boss after ShowBossDelay, and the intro
 * end leads to a zoom, after which a hidden copy of the first ball is served. Single mode shows
 * one boss and impossible mode walks all Boss values; once none remain, the next counted wall
 * reports completion.
 */
using System;
using UnityEngine;

namespace assets.scripts {
    public class BossLevel : MonoBehaviour {
        public Boss SingleBoss;
        public int WallsUntilBoss;

        public GameObject NormalWallRemover;
        public GameObject BossWallParent;
        public InputHandler InputHandler;

        public float ShowBossDelay;
        public float ZoomInDelay;

        //Debug
        public bool DebugBossLevel;
        public bool DebugImpossibleMode;

        public static event Action<GameObject> OnActivateBoss;
        public static event Action<GameObject> OnNewBall;
        public static event Action OnZoomIn;
        public static event Action OnWillShowBossAfterExplode;
        public static event Action OnIsBossLevel;
        public static event Action<Boss, bool> OnBossLevelCompleteAfterExplode;
        public static event Action<Boss, bool> OnBossLevelStart;

        public GameObject BossPopupToRemove;
        private int _wallsExploded;
        private GameObject _boss;
        private GameObject _ballBeforeBoss;
        private GameObject _ballAfterBoss;
        private bool _shouldActivateBoss;
        private bool _activateLocked;
        private Array _bosses;
        private bool _isImpossibleMode;
        private bool _hasNextBoss;
        private int _nextBossIndex;

        /// <summary>
        /// PlayerPrefs keys shared by the static enablers and Awake; renaming one makes a pending
        /// boss game read as a normal one.
        /// </summary>
        private const string IsBossLevelKey = "isBossLevelKey";
        private const string NextBossKey = "nextBossKey";
        private const string IsImpossibleModeKey = "isImpossibleModeKey";

        public static void EnableImpossibleModeBossLevel() {
            PlayerPrefs.SetInt(IsBossLevelKey, 1);
            PlayerPrefs.SetInt(IsImpossibleModeKey, 1);
            PlayerPrefs.Save();
        }

        public static void EnableSingleBossLevel(Boss nextBoss) {
            PlayerPrefs.SetInt(IsBossLevelKey, 1);
            PlayerPrefs.SetInt(IsImpossibleModeKey, 0);
            // The boss is stored by name and parsed back in Awake, so a renamed Boss member makes
            // the stored value fail to parse.
            PlayerPrefs.SetString(NextBossKey, nextBoss.ToString());
            PlayerPrefs.Save();
        }

        public static void DisableBossLevel() {
            PlayerPrefs.SetInt(IsBossLevelKey, 0);
            PlayerPrefs.Save();
        }

        private void Awake() {
            _hasNextBoss = true;
            FetchAllBosses();

            // The debug flags skip the stored prefs, keep SingleBoss as assigned on the component
            // and report no start event.
            if (DebugBossLevel || DebugImpossibleMode) {
                _isImpossibleMode = DebugImpossibleMode;
                Debug.LogError(
                        "DEBUGING BOSS LEVEL - DISABLE DebugBossLevel/DebugImpossibleMode BEFORE BUILDING!");
                Debug.Log("BossLevel: SingleBoss[" + SingleBoss + "] , ImpMode[" + _isImpossibleMode + "]");
                return;
            }

            // GetInt returns 0 for an absent key, so without a stored flag the game is normal and
            // this object is removed.
            bool isBossGame = PlayerPrefs.GetInt(IsBossLevelKey) == 1;
            if (!isBossGame) {
                Debug.Log("BossLevel: Normal Mode");
                EventReporter.ReportEvent("normal_game");
                Destroy(gameObject);
                return;
            }

            // Clearing the flag right away makes the setting last one game; the next load is
            // normal unless the flag is written again.
            DisableBossLevel();
            _isImpossibleMode = PlayerPrefs.GetInt(IsImpossibleModeKey) == 1;
            var nextBossString = PlayerPrefs.GetString(NextBossKey);
            // Throws if the stored name is missing or is not a Boss member. Impossible mode leaves
            // it unread, as the value goes unused there.
            if (!_isImpossibleMode) SingleBoss = (Boss) Enum.Parse(typeof(Boss), nextBossString);
            Debug.Log("BossLevel: SingleBoss[" + SingleBoss + "] , ImpMode[" + _isImpossibleMode + "]");
            ReportBossGameStart();
        }

        private void ReportBossGameStart() {
            if (_isImpossibleMode) {
                EventReporter.ReportEvent("imp_mode_game");
            } else {
                EventReporter.ReportEvent(SingleBoss + "_game");
            }
        }

        private void FetchAllBosses() {
            _bosses = Enum.GetValues(typeof(Boss));
        }

        private void OnEnable() {
            WallExploder.OnExplode += ActivateBossOnTime;
            Ball.OnBallAfterStart += SetupBalls;
            CameraZoomV2.OnZoomInDone += SetupNewServe;
            BossIntro.OnBossIntroDone += DelayedZoomIn;
            WallExploder.OnPrepareToExplode += CheckBossActivation;
        }

        private void OnDisable() {
            WallExploder.OnExplode -= ActivateBossOnTime;
            Ball.OnBallAfterStart -= SetupBalls;
            CameraZoomV2.OnZoomInDone -= SetupNewServe;
            BossIntro.OnBossIntroDone -= DelayedZoomIn;
            WallExploder.OnPrepareToExplode -= CheckBossActivation;
        }

        private void Start() {
            if (OnIsBossLevel != null) {
                OnIsBossLevel();
            }

            if (OnBossLevelStart != null) {
                OnBossLevelStart(SingleBoss, _isImpossibleMode);
            }

            if (BossWallParent == null) {
                throw new NotSupportedException("BossWallParent is null!");
            }

            if (BossPopupToRemove != null) {
                Destroy(BossPopupToRemove);
            }
        }

        private void FindNextBoss() {
            Boss boss = GetNextBoss();

            // Searches the parent's children, inactive ones included, and takes the first BossType
            // whose Boss matches.
            var bossTypes = transform.parent.GetComponentsInChildren<BossType>(true);
            foreach (BossType bossType in bossTypes) {
                if (bossType.Boss != boss) {
                    continue;
                }

                _boss = bossType.gameObject;
                break;
            }

            if (_boss == null) {
                throw new NotSupportedException("Boss not found for type: " + boss);
            }
        }

        private Boss GetNextBoss() {
            // Single mode has one boss, so its first call ends the sequence.
            if (!_isImpossibleMode) {
                _hasNextBoss = false;
                return SingleBoss;
            }

            Debug.LogWarning("===============NEXT BOSS INDEX: " + _nextBossIndex);
            // Impossible mode follows Enum.GetValues order; when the index reaches the array
            // length _hasNextBoss is cleared, so the last value is followed by completion.
            var currentBoss = (Boss) _bosses.GetValue(_nextBossIndex);
            ++_nextBossIndex;
            if (_nextBossIndex >= _bosses.Length) {
                _hasNextBoss = false;
            }

            return currentBoss;
        }

        private void SetupBalls(GameObject ballBeforeBoss) {
            _ballBeforeBoss = ballBeforeBoss;
            if (_ballBeforeBoss == null) {
                throw new NotSupportedException("Could not save ballBeforeBoss!");
            }

            // A hidden copy of the starting ball is made under the same parent, kept for the serve
            // after the boss zoom.
            _ballAfterBoss = Instantiate(_ballBeforeBoss, _ballBeforeBoss.transform.parent);
            _ballAfterBoss.SetActive(false);
        }

        /// <summary>
        /// Raised before each wall explodes, and the count is never reset. With WallsUntilBoss 3,
        /// walls 1 and 2 return here; from wall 3 on, every wall either makes a boss due or
        /// completes the level.
        /// </summary>
        private void CheckBossActivation() {
            ++_wallsExploded;
            if (_wallsExploded < WallsUntilBoss) {
                return;
            }

            // Completion passes SingleBoss even in impossible mode; destroying this object
            // detaches its handlers, so no further walls are counted.
            if (!_hasNextBoss) {
                if (OnBossLevelCompleteAfterExplode != null) {
                    OnBossLevelCompleteAfterExplode(SingleBoss, _isImpossibleMode);
                }
                Destroy(gameObject);
                return;
            }

            if (OnWillShowBossAfterExplode != null) {
                OnWillShowBossAfterExplode();
            }

            // This flag stays raised once set; the lock in ActivateBossOnTime is what limits
            // activation to one boss per cycle.
            _shouldActivateBoss = true;
        }

        private void ActivateBossOnTime() {
            // Only the explosion that brings the boss is acted on, once per boss cycle.
            // SetupNewServe releases the lock.
            if (_activateLocked || !_shouldActivateBoss) {
                return;
            }

            _activateLocked = true;
            ReplaceNormalWallWithBoss();
        }

        private void ReplaceNormalWallWithBoss() {
            NormalWallRemover.SetActive(true);
            WallFreeze.FreezeWall();
            FindNextBoss();
            // Invoke finds ShowBoss, like ZoomIn below, by its name, so these strings must follow
            // any rename of the methods.
            Invoke("ShowBoss", ShowBossDelay);
        }

        private void DelayedZoomIn() {
            Invoke("ZoomIn", ZoomInDelay);
        }

        private void ZoomIn() {
            // Presses are ignored from the zoom until SetupNewServe turns them back on.
            InputHandler.ReadPresses = false;
            if (OnZoomIn != null) {
                OnZoomIn();
            }
        }

        /// <summary>
        /// Runs when the zoom-in ends. The hidden copy becomes the live, non-sticky ball and the
        /// old ball is destroyed. Input resumes and the lock is released so the next explosion can
        /// bring another boss.
        /// </summary>
        private void SetupNewServe() {
            _ballAfterBoss.SetActive(true);
            _ballAfterBoss.GetComponent<Ball>().IsSticky = false;

            if (OnNewBall != null) {
                OnNewBall(_ballAfterBoss);
            }

            Destroy(_ballBeforeBoss);
            InputHandler.ReadPresses = true;
            _activateLocked = false;
        }

        private void ShowBoss() {
            // Subscribers get the boss object while it is still inactive.
            if (OnActivateBoss != null) {
                OnActivateBoss(_boss);
            }

            _boss.SetActive(true);
            // Deactivating and then reactivating BossWallParent makes its children run OnDisable
            // and then OnEnable again.
            BossWallParent.SetActive(false);
            BossWallParent.SetActive(true);
        }
    }
}
