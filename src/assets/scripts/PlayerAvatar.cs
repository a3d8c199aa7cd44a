namespace assets.scripts
{
    /// <summary>
    /// Every avatar of the character picker. The value is the carousel slot and the index into
    /// MissionBanner's arrays, and the name is the stored unlock key, so members are only ever
    /// added at the end.
    /// </summary>
    public enum PlayerAvatar
    {
        // The starting avatar: never locked, and the default selection.
        Forehand,
        Ball = Forehand,

        // Unlocked by total score (LevelsMap).
        FluffyDog,
        NinjaNeil,
        PirateJack,
        FiveEyes,
        BuzzArmstrong,
        JungleJumper,
        LeroyB,
        MummyMia,

        // Unlocked by smashes from above (WhackFromAboveMap).
        PlayBoy,
        FrankFooter,

        // Unlocked by a single game's score (ScoresMap).
        SprinterSue,
        MightyMax,

        // Unlocked by their own mission classes.
        AnarchyGirl,
        CalamityRodent,
        CaptainFriendship,
        CoachCaleb,
        CountEdward,
        EntropyAngel,
        EternalEzekiel,
        EveningElf,
        OpulentOliver,
        WhackBorg,
        WhackBoy
    }
}
