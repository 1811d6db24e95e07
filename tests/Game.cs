using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

/// <summary>
/// Runs the start (example/) as a user does: one process per game, commands on standard input.
/// </summary>
public sealed class Game : IDisposable
{
    public static readonly string Root = FindRoot();
    readonly Process process;
    public readonly string Prefs, Cloud, Startup;
    readonly bool ownPrefs, ownCloud;

    public Game(string lang = "en_US.UTF-8", string prefs = null, string cloud = null, string dir = null)
    {
        ownPrefs = prefs == null;
        ownCloud = cloud == null;
        Prefs = prefs ?? Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Cloud = cloud ?? Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        var info = new ProcessStartInfo("dotnet", "\"" + typeof(Program).Assembly.Location + "\"") {
            WorkingDirectory = dir ?? Root,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        info.Environment["LANG"] = lang;
        info.Environment["WORDGAME_PREFS"] = Prefs;
        info.Environment["WORDGAME_CLOUD"] = Cloud;
        info.Environment["WORDGAME_SEED"] = "1";
        process = Process.Start(info);
        Startup = Do("# start");
    }

    static string FindRoot()
    {
        var d = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(d.FullName, "WordGame.sln"))) d = d.Parent;
        return d.FullName;
    }

    /// <summary>
    /// Sends one command and returns what it printed (an unknown command marks the end).
    /// </summary>
    public string Do(string command)
    {
        // One write: after "quit" the game may be gone before a second one.
        process.StandardInput.Write(command + "\n?\n");
        var output = new StringBuilder();
        while (true) {
            var read = process.StandardOutput.ReadLineAsync();
            if (!read.Wait(TimeSpan.FromSeconds(60))) throw new TimeoutException(command);
            if (read.Result == null || read.Result == "unknown command: ?") break;
            if (read.Result != "> ?") output.AppendLine(read.Result);
        }
        return output.ToString();
    }

    public static string Line(string output, string start)
    {
        return output.Split('\n').Select(l => l.TrimEnd('\r').Trim()).FirstOrDefault(l => l.StartsWith(start));
    }

    public string[] Tiles()
    {
        return Line(Do("show"), "tiles:").Substring(6).Split(' ', StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// Finds the word whose letters are the loose tiles in the word list, and drops it in.
    /// </summary>
    public string Solve(string lang = "en")
    {
        string letters = string.Concat(Tiles().Select(t => t.Substring(0, 1)).OrderBy(c => c));
        string word = File.ReadLines(Path.Combine(Root, "Assets/Resources/dict", lang + ".txt"))
            .Select(l => l.Replace("|", "")).First(w => string.Concat(w.OrderBy(c => c)) == letters);
        for (int i = 0; i < word.Length; i++) Last = Do("drop " + word[i] + " " + (i + 1));
        return word;
    }

    public string Last;

    public void Dispose()
    {
        if (!process.HasExited) {
            process.StandardInput.Close();
            if (!process.WaitForExit(10000)) process.Kill();
        }
        if (ownCloud) File.Delete(Cloud);
        if (ownPrefs) File.Delete(Prefs);
    }
}
