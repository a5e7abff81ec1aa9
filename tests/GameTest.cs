using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using net.priririx.zigzag;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh as the example does, in its own data folder, with its own VK server.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "zigzag-tests", Guid.NewGuid().ToString("N"));
    protected readonly StringWriter Output = new StringWriter();
    /// <summary>
    /// The console and the culture are process-wide, as the Player is, hence the disabled test
    /// parallelization; the originals are kept for Dispose to restore.
    /// </summary>
    private readonly TextWriter console = Console.Out;
    private readonly CultureInfo culture = CultureInfo.CurrentCulture;
    private HttpListener server;
    private int port;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
        Console.SetOut(Output);
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        // These static switches outlive a test, so each test begins with an unpaid store and
        // videos that play to their end.
        Store.AppStore.AnswersPaid = false;
        AdNetwork.Ads.VideoPlaysToEnd = true;
    }

    protected static GameResourcesManager Game => GameResourcesManager.Instance;

    /// <summary>Starts the game; with a server, the VK stand-in runs on a free port of this machine.</summary>
    protected void Boot(bool russian = false, bool withServer = true)
    {
        if (russian) CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
        if (port == 0)
        {
            // Binding port 0 lets the system pick a free port; the port is kept, so Restart boots
            // against the same URL and the server already running.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        if (withServer && server == null) server = VkServer.Program.Start(port);
        AdNetwork.Ads.BannerVisible = false;
        Scenes.Boot("http://127.0.0.1:" + port);
    }

    /// <summary>Quits, then starts the program again on the same data.</summary>
    protected void Restart()
    {
        Player.Quit();
        Player.Reset();
        Boot(withServer: false);
    }

    protected static void Press(string name, int n = 1)
    {
        Assert.True(Scenes.Press(name, n), "no active, enabled button " + name);
        Scenes.Wait(Scenes.FrameTime);
    }

    protected static void Until(Func<bool> condition)
    {
        // At most 600 frames; the condition is checked once more so that a timeout fails the test.
        for (int i = 0; i < 600 && !condition(); i++) Scenes.Wait(Scenes.FrameTime);
        Assert.True(condition());
    }

    protected static GameObject Shown(string name) => Scenes.ActiveObjects().FirstOrDefault(go => go.name == name);

    protected static string Text(string name) => Shown(name).GetComponent<Text>().text;

    protected static string[] Texts(string name) =>
        Scenes.ActiveObjects().Where(go => go.name == name).Select(go => go.GetComponent<Text>().text).ToArray();

    protected static int Count(string name) => Scenes.ActiveObjects().Count(go => go.name == name);

    protected void LogIn()
    {
        Press("VkButton");
        Press("LoginButton");
        Until(() => Shown("LogoutButton") != null);
    }

    public void Dispose()
    {
        // Copied before Reset, which clears Exceptions, and asserted last so that the cleanup runs
        // even when a script threw.
        Exception[] thrown = Player.Exceptions.ToArray();
        Player.Reset();
        server?.Stop();
        Console.SetOut(console);
        CultureInfo.CurrentCulture = culture;
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        Assert.Empty(thrown);
    }
}
