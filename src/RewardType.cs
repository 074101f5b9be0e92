/// <summary>
/// What a daily check-in pays: money (coins or gems by its UnlockType), a ball or a pin.
/// </summary>
public enum RewardType
{
    MONEY,
    BALL,
    PIN
}
