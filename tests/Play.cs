// Runs the example as a player would: its own process, a fresh data folder, the given lines on
// standard input; returns what it printed.
using System;
using System.Diagnostics;
using System.IO;

public static class Play
{
    public static string NewDataFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "bowling-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static string Run(string dataFolder, params string[] lines) { return Run(dataFolder, new string[0], lines); }

    /// <summary>The same with more options of the example, e.g. --server URL.</summary>
    public static string Run(string dataFolder, string[] options, params string[] lines)
    {
        string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Bowling.exe");
        ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" --seed 1 --data \"" + dataFolder + "\" " + string.Join(" ", options))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
        };
        using (Process p = Process.Start(info))
        {
            p.ErrorDataReceived += (s, e) => { if (e.Data != null) Console.Error.WriteLine(e.Data); };
            p.BeginErrorReadLine();
            p.StandardInput.Write(string.Join("\n", lines) + "\n");
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }
    }
}
