/// <summary>
/// Sends and receives the LAN match's messages through LANNetworkManage. Skeleton.
/// </summary>
public class GameMgr
{
    public void SendShootInfo() { }

    public void SendBallAcex(float acex) { }
}
