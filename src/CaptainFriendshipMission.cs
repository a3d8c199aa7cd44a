/*
 * A combo mission whose Awake sets the required combo length to 20.
 */
using JetBrains.Annotations;

public class CaptainFriendshipMission : WhackBoyMission
{
    [UsedImplicitly]
    void Awake()
    {
        base.Awake();
        WhackComboLength = 20;
    }
}
