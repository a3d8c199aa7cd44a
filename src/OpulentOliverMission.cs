/*
 * On its first Update, unlocks the avatar if all gear is unlocked, otherwise stops listening at
 * once, before any ball miss.
 */
using JetBrains.Annotations;

public class OpulentOliverMission : MissionListener
{
    private bool _didUpdate;

    [UsedImplicitly]
    protected new void Awake()
    {
        base.Awake();
    }

    [UsedImplicitly]
    protected void Update()
    {
        if (_didUpdate) return;
        _didUpdate = true;
        if (GearLocker.UnlockedAll())
        {
            CompleteMission();
            return;
        }
        DoneListening();
    }

    protected override void BallMissHandler()
    {
        DoneListening();
    }
}
