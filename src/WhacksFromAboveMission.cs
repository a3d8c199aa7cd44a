/*
 * Counts bottom smashes while enabled and unlocks the avatar when the count reaches the number
 * mapped for it in WhackFromAboveMap; a ball miss ends listening.
 */
using assets.scripts;
using JetBrains.Annotations;

public class WhacksFromAboveMission : MissionListener
{
    private int _count;

    [UsedImplicitly]
    protected new void Awake()
    {
        base.Awake();
    }

    [UsedImplicitly]
    void OnEnable()
    {
        BottomSmashChecker.OnBottomSmash += CheckIfAmountReached;
        base.OnEnable();
    }

    [UsedImplicitly]
    void OnDisable()
    {
        BottomSmashChecker.OnBottomSmash -= CheckIfAmountReached;
        base.OnDisable();
    }

    protected override void BallMissHandler()
    {
        DoneListening();
    }

    private void CheckIfAmountReached()
    {
        _count += 1;
        // E.g. a mapped 5 completes on the fifth smash; later smashes are ignored by
        // CompleteMission.
        if (_count < (int) WhackFromAboveMap.Whacks[PlayerAvatar]) return;
        CompleteMission();
    }
}
