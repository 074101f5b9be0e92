using System.Collections.Generic;
using System.Reflection;
using LitJson;

/// <summary>
/// Sends and receives the LAN match's messages through LANNetworkManage: a model of
/// MulitPlayerModel.cs as LitJson text, its properties beside "kind" (User, Shoot, Ball, Round).
/// Received texts arrive on the socket threads and wait here until Receive takes them on the main
/// thread.
/// </summary>
public class GameMgr
{
    /// <summary>
    /// Set by the room: the host sends to its client, the client to the host.
    /// </summary>
    public bool isServer;

    private readonly Queue<string> messages = new Queue<string>();
    private bool closed;

    public GameMgr()
    {
        EventsManage.GetInstance().AttachEvent(EventsKey.LanServerMessageReveice, Received);
        EventsManage.GetInstance().AttachEvent(EventsKey.LanClientMessageReveice, Received);
    }

    void Received(object data)
    {
        string text = data.ToString();
        lock (messages)
        {
            // A receive thread raises an empty text when the other side has closed the connection;
            // it is queued once, as "Exit".
            if (text.Length == 0)
            {
                if (closed) return;
                closed = true;
                text = "{\"kind\":\"Exit\"}";
            }
            messages.Enqueue(text);
        }
    }

    /// <summary>
    /// The next message received, or null.
    /// </summary>
    public JsonData Receive()
    {
        lock (messages)
        {
            return messages.Count > 0 ? JsonMapper.ToObject(messages.Dequeue()) : null;
        }
    }

    public void Send(string kind, object model)
    {
        JsonData data = new JsonData();
        data["kind"] = kind;
        // Only the model's own properties: MulitPlayerRound is a MonoBehaviour.
        foreach (PropertyInfo property in model.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            data[property.Name] = (string)property.GetValue(model, null);
        }
        if (isServer)
        {
            LANNetworkManage.GetInstance().ServersSendMessage(data.ToJson());
        }
        else
        {
            LANNetworkManage.GetInstance().ClientSendMessage(data.ToJson());
        }
    }

    /// <summary>
    /// The ball is let go: where it starts across the lane.
    /// </summary>
    public void SendShootInfo()
    {
        Send("Shoot", new MulitPlayerBallModel(MultiPlayerManage.Instance.ball.position.x.ToString()));
    }

    /// <summary>
    /// The player's steering while the ball rolls.
    /// </summary>
    public void SendBallAcex(float acex)
    {
        Send("Ball", new MulitPlayerBallModel(acex.ToString()));
    }

    /// <summary>
    /// Stops the receive threads, then closes the sockets, and forgets what was left unread. An
    /// aborted receive thread closes its own socket on its way out, so it is given a moment to do
    /// that before CloseSocket, which would otherwise close the same socket under it.
    /// </summary>
    public void Close()
    {
        LANNetworkManage.GetInstance().ClearThread();
        System.Threading.Thread.Sleep(200);
        LANNetworkManage.GetInstance().CloseSocket();
        lock (messages)
        {
            messages.Clear();
            closed = false;
        }
    }
}
