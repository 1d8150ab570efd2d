/// <summary>
/// The one-time tutorial scrolls; each is a bit of the account's saved ScrollTutorials flags, set
/// once the scroll has been shown.
/// </summary>
public enum ScrollTutorials
{
    HowToWin,
    MysteryBag,
    Fury,
    HeroHire,
    WeaponUpgrade,
    SkillUpgrade,
    Castle,
    DragonRaid,
    DarkKnightsRaid
}
