// The host example: it plays Unity's part for the game's scripts. It builds each scene's objects
// (as Unity would load them from the scene), registers the builders by scene index, runs the
// frames and takes a player's actions from standard input, one a line:
//   wait S | click PATH | drag X1 Y1 X2 Y2 | key NAME | tilt X | type PATH TEXT | show PATH
// Options: --data DIR (the data folder), --server URL (the game's server and its pictures),
// --master HOST:PORT (the master server), --seed N, --realtime (game time keeps pace with the clock).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        if (args.Contains("--realtime")) clock = System.Diagnostics.Stopwatch.StartNew();
        args = args.Where(a => a != "--realtime").ToArray();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") Application.persistentDataPath = args[i + 1];
            else if (args[i] == "--server") GlobalVariable.pictureUrl = (GlobalVariable.serverUrl = args[i + 1]) + "/";
            else if (args[i] == "--master") { MasterServer.ipAddress = args[i + 1].Split(':')[0]; MasterServer.port = int.Parse(args[i + 1].Split(':')[1]); }
            else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[i + 1]));
        }
        System.IO.Directory.CreateDirectory(Application.persistentDataPath);
        Engine.RegisterScene(0, LobbyScene.Build);
        Engine.RegisterScene(1, SinglePlayerScene.Build);
        Engine.RegisterScene(2, LanScene.Build);
        Engine.RegisterScene(3, VersusScene.Build);
        Engine.LoadScene(0);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            try { Run(line.Trim()); }
            catch (Exception e) { Console.WriteLine("? " + line + ": " + e.Message); }
        }
        return 0;
    }

    static System.Diagnostics.Stopwatch clock;

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    public static void Run(string line)
    {
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        switch (w[0])
        {
            case "wait":
                if (clock == null) Engine.Run(F(w[1]));
                else for (int i = Mathf.RoundToInt(F(w[1]) / Engine.frameTime); i > 0 && !Engine.quit; i--)
                    {
                        Engine.Frame();
                        while (clock.Elapsed.TotalSeconds < Time.unscaledTime) System.Threading.Thread.Sleep(1);
                    }
                break;
            case "click":
                Button button = Find(w[1]).GetComponent<Button>();
                if (button == null || !button.interactable) throw new Exception("not an active button");
                button.onClick.Invoke();
                Engine.Frame();
                break;
            case "drag":
                Vector2 from = new Vector2(F(w[1]), F(w[2])), to = new Vector2(F(w[3]), F(w[4]));
                for (int i = 0; i <= 10; i++) { Input.SetTouch(from + (to - from) * (i / 10f)); Engine.Frame(); }
                Input.SetTouch(null);
                Engine.Frame();
                break;
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); Engine.Frame(); break;
            case "tilt": Input.acceleration = new Vector3(F(w[1]), 0, 0); break;
            case "type": Find(w[1]).GetComponent<InputField>().text = line.Substring(line.IndexOf(w[1]) + w[1].Length + 1); break;
            case "show":
                foreach (Text t in Find(w[1]).GetComponentsInChildren<Text>())
                    Console.WriteLine(PathOf(t.transform) + ": " + t.text);
                break;
            default: throw new Exception("unknown command");
        }
    }

    /// <summary>An active object by its path of names from the scene root.</summary>
    public static GameObject Find(string path)
    {
        GameObject g = GameObject.Find("/" + path.Trim('/'));
        if (g == null) throw new Exception("no active object at " + path);
        return g;
    }

    static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }
}
