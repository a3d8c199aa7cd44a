namespace assets.scripts
{
    /// <summary>
    /// Ball skins. The name is the stored unlock and selection key; none is never locked and
    /// HappyFace is selected while nothing is stored.
    /// </summary>
    public enum BallSprite
    {
        none,
        HappyFace,
        FireBall,
        SnowBall
    }
}
