using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

/// <summary>
/// Drives the game as a person would: starts the example host in its own process, on its own saved data,
/// types the commands and hands back what it printed.
/// </summary>
public sealed class GameHost : IDisposable
{
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "ant-idle-test-" + Guid.NewGuid().ToString("N"));

    public GameHost()
    {
        Directory.CreateDirectory(DataPath);
    }

    /// <summary>Runs one start of the game with these commands, one a line; returns its output.</summary>
    public string Run(string commands, bool noFill = false)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        info.Environment["GAME_DATA_PATH"] = DataPath;
        if (noFill) info.Environment["TXAD_NO_FILL"] = "1";
        using (var process = Process.Start(info))
        {
            var error = process.StandardError.ReadToEndAsync();
            var output = process.StandardOutput.ReadToEndAsync();
            process.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
            process.StandardInput.Close();
            if (!process.WaitForExit(120000))
            {
                process.Kill();
                throw new TimeoutException(output.Result);
            }
            return output.Result + error.Result;
        }
    }

    /// <summary>The saved value of a PlayerPrefs key, as the game wrote it.</summary>
    public string Saved(string key)
    {
        var json = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(DataPath, "PlayerPrefs.json")));
        return json[key]?.ToString();
    }

    public void Dispose()
    {
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}

/// <summary>
/// Tests that call the game's classes in this process share their statics, so they run one at a time in this
/// collection, on saved data of their own.
/// </summary>
[CollectionDefinition(Name)]
public class InProcess
{
    public const string Name = "InProcess";

    [ModuleInitializer]
    internal static void UseOwnSavedData()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "ant-idle-unit-" + Guid.NewGuid().ToString("N")));
    }
}
