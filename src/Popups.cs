/// <summary>
/// The popups that PopUpController opens; each value is the name of the popup's prefab in Resources.
/// </summary>
public enum Popups
{
    None,
    AbilityUnlock,
    ActivePromotions,
    BannerPopup,
    BuyOneItemPopup,
    ChooseLevel,
    DailyBonus,
    EventDetails,
    FightResult,
    GameInfo,
    GemsFull,
    InfiniteTowerFloorClear,
    InfiniteTowerStart,
    InventoryFull,
    MissionDetails,
    PauseMenu,
    SmartShoppingAdv,
    StarterPack,
}
