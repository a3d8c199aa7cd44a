namespace assets.scripts
{
    /// <summary>
    /// Ball skins. The name is the stored unlock and selection key. The starting skin goes by
    /// two names: none (never locked, GearLocker) and HappyFace (selected while nothing is stored).
    /// </summary>
    public enum BallSprite
    {
        none,
        HappyFace = none,
        FireBall,
        SnowBall
    }
}
