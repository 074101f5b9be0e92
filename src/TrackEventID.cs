/// <summary>
/// The tracked events sent through FunctionInterface.TrackEvent.
/// </summary>
public enum TrackEventID
{
    GameMode
}
