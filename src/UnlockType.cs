/// <summary>
/// How a catalogue item is paid for (coins or gems), or, for a daily reward, its currency or
/// CHECKIN for the check-in's own ball and pin.
/// </summary>
public enum UnlockType
{
    COINS,
    GEMS,
    CHECKIN
}
