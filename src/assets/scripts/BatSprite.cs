namespace assets.scripts
{
    /// <summary>
    /// Bat skins. The name is the stored unlock and selection key. The starting skin goes by
    /// two names: none (never locked, GearLocker) and HappyFace (selected while nothing is stored).
    /// </summary>
    public enum BatSprite
    {
        none,
        HappyFace = none,
        Hammer,
        Guitar
    }
}
