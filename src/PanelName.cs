/// <summary>
/// Twenty-one panel identifiers, numbered implicitly from 0 in the listed order. Inserting or
/// reordering members changes the values of all later members.
/// </summary>
public enum PanelName
{
    FlowerBasketPanel,
    GroundUIManager,
    BuyGround,
    LittleMoneyPanel,
    UpSeedPanel,
    LittleSpMoneyPanel,
    PutawayPanel,
    ShopPanel,
    MarketPanel,
    ConfigPanel,
    FlowerBasketSpPanel,
    FlowerShuMakePanel,
    LittleTipPanel,
    TravelPanel,
    AchievementPanel,
    ScreenPanel,
    Main,
    TutorialPanel,
    BusinessmanPanel,
    PostboxPanel,
    ADPanel
}

/// <summary>
/// Two panel kinds: Full is 0 and PopUp is 1.
/// </summary>
public enum PanelType
{
    Full,
    PopUp
}
