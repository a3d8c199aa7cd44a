/// <summary>
/// The bosses, in the order of BossToPowerUpMap. The order matters: TotemsAxisStop stops on the
/// slot equal to the value, impossible mode walks the declaration order, and defeats are saved
/// under the member names.
/// </summary>
public enum Boss
{
    ZigZag,
    Blackout,
    Portals,
    Curves,
    Hungry,
    Flipper,
    Cerberus,
    Cannon
}
