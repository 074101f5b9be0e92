/// <summary>
/// The save file's keys (GameData), used by name.
/// </summary>
public enum GameKey
{
    FIRST_RUN,
    PLAYER,
    BATTLEPASS,
    BATTLE_PASS_REWARD,
    BALL,
    PIN,
    LANE,
    CHECKIN,
    LOGINDAY,
    MUSIC,
    SOUND,
    ADSTATUS,
    PAYPRICE
}
