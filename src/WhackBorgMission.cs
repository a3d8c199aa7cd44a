/*
 * A combo mission that sets the required combo length to 100.
 */
using JetBrains.Annotations;

public class WhackBorgMission : WhackBoyMission {

    [UsedImplicitly]
    void Awake()
    {
        base.Awake();
        WhackComboLength = 100;
    }
}
