/// <summary>
/// The keys of the event bus (EventsManage), spelled as the callers use them.
/// </summary>
public enum EventsKey
{
    ShowDialog,
    CloseDialog,
    ShowTips,
    GameMessgae,
    GameMoneyTips,
    RefreshPlayerInfo,
    RefreshLogin,
    RefreshBattlePass,
    RefreshBattlePassReward,
    RefreshBallStatus,
    RefreshTips,
    RefreshFacebookStatus,
    FreeCoinsReset,
    ClearAD,
    ShopAnim,
    ChangeMaterials,
    BowlOutArea,
    BottleDown,
    BottleClear,
    BottleReset,
    BottleRestAll,
    LanServerMessageReveice,
    LanClientMessageReveice
}
