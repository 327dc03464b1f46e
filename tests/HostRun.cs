using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LitJson;

/// <summary>
/// Plays the game as a player would: runs the built host as a child process with its own empty save
/// folder (and, when asked, its own copy of Assets/), types commands and reads what it prints and saves.
/// </summary>
public sealed class HostRun
{
    public readonly string SaveDir = Path.Combine(Path.GetTempPath(), "fishtest-" + Guid.NewGuid().ToString("N"));
    string workDir = Directory.GetCurrentDirectory();

    /// <summary>A copy of the repository's Assets/ for this run, changed by edit (given the copy's path).</summary>
    public HostRun WithAssets(Action<string> edit)
    {
        workDir = Path.Combine(SaveDir, "repo");
        string from = Path.Combine(AssetsDir(), ""), to = Path.Combine(workDir, "Assets");
        foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string dest = Path.Combine(to, Path.GetRelativePath(from, f));
            Directory.CreateDirectory(Path.GetDirectoryName(dest));
            File.Copy(f, dest);
        }
        edit(to);
        return this;
    }

    static string AssetsDir()
    {
        for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Scenes"))) return Path.Combine(d.FullName, "Assets");
        throw new DirectoryNotFoundException("Assets");
    }

    /// <summary>Starts the game, types the commands, then quit; returns everything it printed.</summary>
    public string Play(params string[] commands)
    {
        var psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "host.dll"))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            WorkingDirectory = workDir, UseShellExecute = false,
        };
        psi.Environment["FISH_SAVE_DIR"] = SaveDir;
        using var p = Process.Start(psi);
        var err = p.StandardError.ReadToEndAsync();
        var outp = p.StandardOutput.ReadToEndAsync();
        foreach (string c in commands) p.StandardInput.WriteLine(c);
        p.StandardInput.WriteLine("quit");
        p.StandardInput.Close();
        if (!p.WaitForExit(120000)) { p.Kill(true); throw new TimeoutException(string.Join("; ", commands)); }
        return outp.Result + err.Result;
    }

    /// <summary>The saved PlayerInfo.json.</summary>
    public JsonData Player => JsonMapper.ToObject(File.ReadAllText(Path.Combine(SaveDir, "data", "PlayerInfo.json")));

    /// <summary>Writes a save before the game starts: a new save's PlayerInfo.json changed by edit.</summary>
    public void EditPlayer(Action<JsonData> edit)
    {
        if (!File.Exists(Path.Combine(SaveDir, "data", "PlayerInfo.json"))) Play("wait 1");
        JsonData p = Player;
        edit(p);
        Save(p.ToJson());
    }

    /// <summary>Writes a whole save (PlayerInfo.json) before the game starts.</summary>
    public void Save(string json)
    {
        Directory.CreateDirectory(Path.Combine(SaveDir, "data"));
        File.WriteAllText(Path.Combine(SaveDir, "data", "PlayerInfo.json"), json);
    }

    /// <summary>Every `show` line's field for an object whose path ends with path, in order.</summary>
    public static string[] Shows(string output, string path, string field) =>
        Regex.Matches(output, Regex.Escape(path) + " (?:[^\\n]*? )?" + field + "=(\"[^\"]*\"|\\([^)]*\\)|\\S+)")
            .Select(m => m.Groups[1].Value.Trim('"')).ToArray();

    public static string[] Actives(string output, string path) => Shows(output, path, "active");

    public static string Active(string output, string path) => Actives(output, path).LastOrDefault();

    public static string[] Texts(string output, string path) => Shows(output, path, "text");

    public static string Text(string output, string path) => Texts(output, path).LastOrDefault();

    /// <summary>What a command printed, up to the next command (its last use).</summary>
    public static string After(string output, string command)
    {
        int i = output.LastIndexOf("> " + command + "\n");
        int j = output.IndexOf("\n> ", i + 1);
        return output.Substring(i, (j < 0 ? output.Length : j) - i);
    }

    /// <summary>The saved curCount of the first task with this condition type in tasks (DailyTaskInfo or AchievementTaskInfo).</summary>
    public int TaskCount(string tasks, int conditionType)
    {
        JsonData list = JsonMapper.ToObject(File.ReadAllText(Path.Combine(SaveDir, "data", tasks + ".json")));
        return (int)list.Cast<JsonData>().First(t => (int)t["conditionType"] == conditionType)["curCount"];
    }

    public static int Count(string text, string what) => Regex.Matches(text, Regex.Escape(what)).Count;
}
