namespace assets.scripts
{
    /// <summary>
    /// Bat skins. The name is the stored unlock and selection key; none is never locked and
    /// HappyFace is selected while nothing is stored.
    /// </summary>
    public enum BatSprite
    {
        none,
        HappyFace,
        Hammer,
        Guitar
    }
}
