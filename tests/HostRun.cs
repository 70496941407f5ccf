using System;
using System.Diagnostics;
using System.IO;

/// <summary>Runs the example host as a player does: a script in, the printed log and screen out.</summary>
static class HostRun
{
    public static (int exitCode, string output) Run(string script, string args = "", int timeoutSeconds = 90)
    {
        using Process process = Start(script, args);
        return Finish(process, timeoutSeconds);
    }

    /// <summary>Runs two hosts on this machine: the server, then a second later the client.</summary>
    public static ((int exitCode, string output) server, (int exitCode, string output) client) RunPair(string serverScript, string clientScript, string serverArgs = "", string clientArgs = "")
    {
        using Process server = Start(serverScript, serverArgs);
        try
        {
            System.Threading.Thread.Sleep(1000);
            using Process client = Start(clientScript, clientArgs);
            var clientResult = Finish(client, 90);
            return (Finish(server, 90), clientResult);
        }
        finally
        {
            if (!server.HasExited) server.Kill(true);
        }
    }

    static Process Start(string script, string args)
    {
        string host = Path.Combine(AppContext.BaseDirectory, "host.dll");
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + host + "\" --script - " + args)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        Process process = Process.Start(start);
        process.StandardInput.Write(script.Replace("\r", ""));
        process.StandardInput.Close();
        return process;
    }

    static (int, string) Finish(Process process, int timeoutSeconds)
    {
        var stdout = process.StandardOutput.ReadToEndAsync();
        var stderr = process.StandardError.ReadToEndAsync();
        if (!process.WaitForExit(timeoutSeconds * 1000))
        {
            process.Kill(true);
            throw new TimeoutException("host did not finish:\n" + stdout.Result);
        }
        return (process.ExitCode, stdout.Result + stderr.Result);
    }

    /// <summary>The screen lines printed by the last `screen` command of a run.</summary>
    public static string LastScreen(string output)
    {
        int at = output.LastIndexOf("> screen", StringComparison.Ordinal);
        if (at < 0) return "";
        string rest = output.Substring(at + "> screen".Length);
        int next = rest.IndexOf("\n> ", StringComparison.Ordinal);
        return next < 0 ? rest : rest.Substring(0, next);
    }
}

/// <summary>The script openings the match tests share: the server starts with its investigators, the client joins it.</summary>
static class MatchScripts
{
    public const string ServerStart = "until Exit 20\nwait 1.5\nclick Enter\nwait 1\nclick Server (Investigators)\nuntil Player Connected 30\nwait 1\n";
    public const string Generated = "until Generator Coroutine complete 40\nwait 2\n";
    public const string OneInvestigator = ServerStart + "click join\nwait 0.5\nclick Confirm\n" + Generated;

    /// <summary>The client joins 127.0.0.1 and picks the monster that many steps right of the werewolf.</summary>
    public static string Client(int monster)
    {
        string arrows = "";
        for (int i = 0; i < monster; i++) arrows += "click rightArrow\nwait 0.3\n";
        return "until Exit 20\nwait 1.5\nclick Enter\nwait 1\nclick Client (Monster)\nwait 1\ntype 127.0.0.1\nclick Confirm\nwait 3\n" + arrows + "click Confirm\n" + Generated;
    }
}

/// <summary>Runs an in-process test as a server with no clients, so RPCs to All run on this peer as in the engine.</summary>
static class Online
{
    public static void AsServer(System.Action test)
    {
        UnityEngine.Network.InitializeServer(1, 0, false);
        try { test(); }
        finally { UnityEngine.Network.Disconnect(); }
    }
}
