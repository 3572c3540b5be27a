// Test helpers. The engine, the player state, the timers and the Steam stand-in are static, so each
// test body runs in a new application domain of its own, with its own data folder.
using System;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Fresh
{
    // What the game printed in this domain.
    public static StringWriter Printed;
    // Printed exceptions fail a test, except those containing this text.
    public static string Allowed;

    public static void Run(Action body) { Run(null, body); }
    public static void Run<T>(T arg, Action<T> body) { Launch(null, body, arg); }
    // With a folder, that folder holds the saved state (so two runs can share it).
    public static void Run(string folder, Action body) { Launch(folder, body); }

    static void Launch(string folder, Delegate body, params object[] args)
    {
        AppDomain domain = AppDomain.CreateDomain("test", null, AppDomain.CurrentDomain.SetupInformation);
        try { domain.DoCallBack(new Job { Folder = folder, Body = body, Args = args }.Run); }
        finally { AppDomain.Unload(domain); }
    }

    [Serializable]
    sealed class Job
    {
        public string Folder;
        public Delegate Body;
        public object[] Args;

        public void Run()
        {
            string dir = Folder ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
            Printed = new StringWriter();
            Console.SetOut(Printed);
            Console.SetError(Printed);
            try
            {
                Body.DynamicInvoke(Args);
                Assert.Empty(Printed.ToString().Split('\n').Where(l => l.Contains("Exception:") && (Allowed == null || !l.Contains(Allowed))));
            }
            catch (Exception e)
            {
                // Assertion exceptions cannot cross domains: their text does.
                Exception inner = e is TargetInvocationException ? e.InnerException : e;
                string printed = Printed.ToString();
                throw new Exception(inner.Message + "\n" + new StackTrace(inner, true) + "\n--- printed (last lines):\n" + printed.Substring(Math.Max(0, printed.Length - 3000)));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PLATFORM", null);
                Environment.SetEnvironmentVariable("SteamAppId", null);
                Environment.SetEnvironmentVariable("WWW_URL_MAP", null);
                if (Folder == null) Directory.Delete(dir, true);
            }
        }
    }

    // From the main menu to the oil rig, past the camera drive.
    public static readonly string[] ToOilRig = { "click PlayButton", "click StartButton", "click PlayButton", "wait 3.5" };

    // Starts the game at the main menu and runs the typed commands.
    public static void Start(params string[] commands) { Program.Start(); Do(commands); }

    public static void Do(params string[] commands)
    {
        foreach (string c in commands) Assert.True(Program.Command(c), c);
    }

    public static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        Assert.True(go != null, "no active object " + name);
        return go;
    }

    public static string Text(string name) { return Find(name).GetComponent<Text>().text; }
    public static bool Enabled(string button) { return Find(button).GetComponent<Button>().interactable; }
    public static bool Active(string name) { return GameObject.Find(name) != null; }
    public static string Selected
    {
        get { GameObject go = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject; return go == null ? null : go.name; }
    }
    public static GlobalPlayerState State { get { return GlobalPlayerState.Instance; } }
    // The state as saved on disk.
    public static GlobalPlayerState Saved { get { return GlobalPlayerState.Load(); } }
    public static bool Owns(string choppaId) { return Saved.Choppas.Any(c => c.Id == choppaId && c.Unlocked); }

    // Runs frames until the condition holds (the network answers in real time).
    public static void Until(Func<bool> condition)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!condition() && DateTime.Now < end) { Do("wait 0.05"); System.Threading.Thread.Sleep(5); }
        Assert.True(condition(), "timed out");
    }

    public static bool Christmas { get { DateTime d = DateTime.Now; return d.Month == 12 || (d.Month == 1 && d.Day <= 6); } }

    // An unlocked copy of the helicopter, owned and saved.
    public static void Give(string choppaId)
    {
        Choppa c = (Choppa)Activator.CreateInstance(GlobalPlayerState.ALL_CHOPPAS.First(x => x.Id == choppaId).GetType());
        c.Unlocked = true;
        State.Choppas.Add(c);
        GlobalPlayerState.Save();
    }

    // The score reaches the Steam stand-in's board as an uploaded one does.
    public static void Upload(string board, int score)
    {
        var found = Steamworks.CallResult<Steamworks.LeaderboardFindResult_t>.Create((r, failed) => Steamworks.SteamUserStats.UploadLeaderboardScore(
            r.m_hSteamLeaderboard, Steamworks.ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, score, null, 0));
        found.Set(Steamworks.SteamUserStats.FindLeaderboard(board));
        Steamworks.SteamAPI.RunCallbacks();
    }

    // A column of the shown leaderboard's first row.
    public static Text Entry(string column)
    {
        return The<LeaderboardContent>().transform.Find("LeaderboardEntry(Clone)/" + column).GetComponent<Text>();
    }

    // A local web server on a free port of 127.0.0.1, answering each path.
    public static System.Net.HttpListener Serve(Func<string, byte[]> answer, out string root)
    {
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        root = "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        var listener = new System.Net.HttpListener();
        listener.Prefixes.Add(root);
        listener.Start();
        new System.Threading.Thread(() =>
        {
            while (listener.IsListening)
            {
                System.Net.HttpListenerContext c;
                try { c = listener.GetContext(); } catch (Exception) { return; }
                byte[] body = answer(c.Request.Url.AbsolutePath);
                c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    public static T The<T>() where T : UnityEngine.Object
    {
        T found = UnityEngine.Object.FindObjectOfType<T>();
        Assert.True(found != null, "no " + typeof(T).Name);
        return found;
    }
}
