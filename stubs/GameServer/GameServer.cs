// Stand-in for the game's server and the profile pictures the game fetches: a plain HTTP server on
// 127.0.0.1. /v1/facebookUsers/selectRandom?userCount=N answers N users picked at random from its
// own list as {"data":{"resultObject":[{"facebookId","username"}, ...]}}; /ID/picture answers a
// blank 1 x 1 PNG, but for a user of the list without a picture it drops the connection.
// Run: mono GameServer.exe [port] (default 8080); the game's --server is then http://127.0.0.1:port
using System;
using System.Linq;
using System.Net;
using System.Threading;

public static class GameServer
{
    /// <summary>The server's users: facebookId, username; the ids starting with "0" have no picture.</summary>
    public static string[][] users =
    {
        new[] { "1001", "Alice" }, new[] { "1002", "Bruno" }, new[] { "1003", "Chen" }, new[] { "1004", "Dana" },
        new[] { "1005", "Emil" }, new[] { "1006", "Fatima" }, new[] { "1007", "Goro" }, new[] { "0008", "Hana" },
    };

    static readonly byte[] picture = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");

    public static int Main(string[] args)
    {
        Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
        Console.WriteLine("GameServer on 127.0.0.1");
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }

    /// <summary>Serves on 127.0.0.1:port until the listener is stopped.</summary>
    public static HttpListener Start(int port)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); } catch (Exception) { return; }
                Answer(context);
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static void Answer(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        byte[] body;
        if (path == "/v1/facebookUsers/selectRandom")
        {
            int count = Math.Min(int.Parse(context.Request.QueryString["userCount"] ?? "1"), users.Length);
            Random random = new Random();
            body = System.Text.Encoding.UTF8.GetBytes("{\"data\":{\"resultObject\":[" + string.Join(",",
                users.OrderBy(u => random.Next()).Take(count).Select(u => "{\"facebookId\":\"" + u[0] + "\",\"username\":\"" + u[1] + "\"}")) + "]}}");
            context.Response.ContentType = "application/json";
        }
        else if (path.EndsWith("/picture") && users.Any(u => path == "/" + u[0] + "/picture" && !u[0].StartsWith("0")))
        {
            body = picture;
            context.Response.ContentType = "image/png";
        }
        else if (path.EndsWith("/picture"))
        {
            // Promises a picture and drops the connection before it: the download fails.
            context.Response.ContentLength64 = picture.Length;
            context.Response.OutputStream.Write(picture, 0, 8);
            context.Response.Abort();
            return;
        }
        else
        {
            context.Response.StatusCode = 404;
            body = new byte[0];
        }
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }
}
