/*
 * Checks how the game reacts to its surroundings: the LANG and SCREEN environment variables, a
 * local web page that answers, hangs, stays empty or is missing, and mouse-axis drags on the
 * menu's camera and podium. Each test starts the game through Play.Start, drives it with Play.Tap
 * commands and Engine.Frame steps, and reads results back through Play.Show paths or the "look"
 * text. Dispose puts back any environment variable a test changed. The internet test serves its
 * own pages from an HttpListener and unhooks its event handler in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>What the phone hands the game: its language, its network and its screen; and the finger dragging the menu.</summary>
public class DeviceTests : IDisposable
{
    /// <summary>
    /// Both values are read when xUnit builds the class, which it does once per test, so Dispose
    /// can restore what LANG and SCREEN held before the test changed them; a null read makes
    /// Dispose remove the variable again.
    /// </summary>
    readonly string lang = Environment.GetEnvironmentVariable("LANG"), screen = Environment.GetEnvironmentVariable("SCREEN");

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("LANG", lang);
        Environment.SetEnvironmentVariable("SCREEN", screen);
    }

    [Theory]
    [InlineData("ru_RU.UTF-8", "settingsLabel: НАСТРОЙКИ", "nickLabel: Твой ник", "_ArialFont")]
    [InlineData("en_US.UTF-8", "settingsLabel: SETTINGS", "nickLabel: Your nickname", "_DefaultFont")]
    public void LabelsShowTheSystemLanguagesWordsInTheFontItsFlagsChoose(string language, string title, string name, string font)
    {
        // Set before Play.Start because the language and fonts are chosen while the game starts;
        // the Russian row expects Arial on both labels, the English row the designer font.
        Environment.SetEnvironmentVariable("LANG", language);
        Play.Start();
        Play.Tap("call Settings.OpenSettings");
        string look = Play.Tap("look");
        Assert.Contains(title, look);
        Assert.Contains(name, look);
        Assert.Equal(font, Play.Show<string>("Settings.settingsLabel.font.name"));
        Assert.Equal(font, Play.Show<string>("NickName.nickLabel.font.name"));
    }

    [Fact]
    public void TheDesignerFontServesEveryLanguageWhenSoFlaggedAndArialStandsInWhenThereIsNone()
    {
        Play.Start();
        FontSelector fonts = StartInitialiser.Instance._FontSelector;
        // The live selector built by the start scene is changed in place, and Init is rerun after
        // each change before GetFont is asked.
        fonts.useInEveryLanguage = true;
        fonts.Init();
        Assert.Same(fonts._DefaultFont, FontSelector.GetFont("RU"));
        fonts._DefaultFont = null;
        fonts.Init();
        Assert.Same(fonts._ArialFont, FontSelector.GetFont("EN"));
    }

    [Fact]
    public void TheInternetCheckTellsWhetherThePageAnswersWithTextAndCountsATimeoutAsOffline()
    {
        // Port 0 makes the system hand out a free port; nothing listens on closed, so requests
        // there are refused and must count as offline.
        int port = FreePort(), closed = FreePort();
        var hang = new ManualResetEventSlim();
        using var server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        // Accept loop. Each request gets its own thread so a held /slow request does not block the
        // next one, and GetContext throws once server.Stop runs in the finally block, which ends
        // the loop.
        new Thread(() =>
        {
            while (server.IsListening)
            {
                HttpListenerContext context;
                try { context = server.GetContext(); }
                catch (Exception) { return; }
                new Thread(() =>
                {
                    if (context.Request.Url.AbsolutePath == "/slow") hang.Wait();
                    // /text answers with a two-byte body and any other path with an empty one,
                    // which the checker must treat as offline.
                    byte[] body = context.Request.Url.AbsolutePath == "/text" ? new byte[] { (byte)'o', (byte)'k' } : new byte[0];
                    // A client that already gave up on /slow may have closed the connection; the
                    // catch keeps that failed write from ending the process.
                    try { context.Response.OutputStream.Write(body); context.Response.Close(); }
                    catch (Exception) { }
                }) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();

        var heard = new List<bool>();
        // intReach is static, so the handler is removed in finally; otherwise later tests would
        // keep adding to heard.
        InternetChecker.InternetReachability listen = state => heard.Add(state);
        InternetChecker.intReach += listen;
        try
        {
            Play.Start();
            Play.Tap("set InternetChecker.updateStatusCooldown 1");
            // The check under way may still be fetching the page before: the second answer is the new page's.
            bool Reach(string url)
            {
                Play.Tap("set InternetChecker.Server " + url);
                heard.Clear();
                // At most 3000 frames of 1/30 s game time, with 5 ms real sleeps so the HTTP work
                // on other threads can finish; the loop stops as soon as two answers arrive.
                for (int frame = 0; frame < 3000 && heard.Count < 2; frame++)
                {
                    Engine.Frame(1f / 30);
                    Thread.Sleep(5);
                }
                Assert.Equal(2, heard.Count);
                return heard[1];
            }
            string page = "http://127.0.0.1:" + port;
            // The order matters: after /slow times out and /empty fails, the fourth call shows the
            // check reports online again once the page answers with text.
            Assert.True(Reach(page + "/text"));
            Assert.False(Reach(page + "/slow"));
            Assert.False(Reach(page + "/empty"));
            Assert.True(Reach(page + "/text"));
            Assert.False(Reach("http://127.0.0.1:" + closed + "/text"));
        }
        finally
        {
            InternetChecker.intReach -= listen;
            // Releasing the held /slow handlers before Stop lets their threads finish.
            hang.Set();
            server.Stop();
        }
    }

    static int FreePort()
    {
        var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        int port = ((IPEndPoint)socket.LocalEndpoint).Port;
        socket.Stop();
        return port;
    }

    /// <summary>How far an angle turned over one frame, in degrees.</summary>
    static float Step(Func<float> angle)
    {
        float before = angle();
        Engine.Frame(1f / 30);
        // C# % keeps the dividend's sign, so 540 is added before the second modulo to land in [0,
        // 360), then 180 is taken off for [-180, 180). Example: 359° to 6° gives -353, then -353 +
        // 540 = 187, 187 % 360 = 187, minus 180 = 7°.
        return ((angle() - before) % 360 + 540) % 360 - 180;
    }

    [Fact]
    public void DraggingTurnsTheCameraOneWayAndThePodiumTheOtherEasingOffThenDriftingWhenLeftAlone()
    {
        Play.Start();
        Transform cam = Play.Show<GameObject>("MoveCam.cam").transform, podium = Play.Show<GameObject>("MovePodium.podium").transform;
        Func<float> camY = () => cam.eulerAngles.y, podiumZ = () => podium.eulerAngles.z;
        Play.Tap("call MoveCam.OnPress true");
        Play.Tap("call MovePodium.OnPress true");
        Play.Tap("axis Mouse X 1");
        Play.Wait(0.5f);
        // After half a second with Mouse X at 1, the camera yaw steps 7° a frame and the podium
        // roll -2°, the opposite way.
        Assert.Equal(7f, Step(camY), 2);
        Assert.Equal(-2f, Step(podiumZ), 2);

        Play.Tap("call MoveCam.OnPress false");
        Play.Tap("call MovePodium.OnPress false");
        Play.Tap("axis Mouse X 0");
        float camEasing = Step(camY), podiumEasing = Step(podiumZ);
        Play.Wait(0.3f);
        // Easing: 0.3 s after release each step still turns the same way, but by at most 90% of
        // the first step after release.
        Assert.InRange(Step(camY), 0.5f, camEasing * 0.9f);
        Assert.InRange(Step(podiumZ), podiumEasing * 0.9f, -0.1f);

        Play.Wait(0.8f);
        // After another 0.8 s with no input both drift slowly, the camera at 0.05° a frame and the
        // podium at 0.5° a frame, now the positive way.
        Assert.Equal(0.05f, Step(camY), 3);
        Assert.Equal(0.5f, Step(podiumZ), 3);
    }

    [Theory]
    [InlineData("2340x1080", 1f, 60f)]
    [InlineData("1024x768", 0f, 65f)]
    public void TheMenuFitsTheScreenAndItsShapeAndTheScreenObjectOutlivesTheStartScene(string size, float match, float fieldOfView)
    {
        // The wide 2340x1080 screen makes the canvas match by height (1) with a 60° view, the
        // 1024x768 one by width (0) with 65°.
        Environment.SetEnvironmentVariable("SCREEN", size);
        Play.Start();
        Assert.Equal(match, Play.Show<float>("CanvasScaler.matchWidthOrHeight"));
        Assert.Equal(fieldOfView, Play.Show<GameObject>("MoveCam.cam").GetComponent<Camera>().fieldOfView);
        Assert.Same(Play.Show<Material>("MaterialChanger.androidMaterial"), UnityEngine.Object.FindObjectOfType<MaterialChanger>().GetComponent<MeshRenderer>().material);
        // Play.Start ends in MainMenu, so finding ScreenScript here shows it survived leaving
        // StartScene.
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<ScreenScript>());
    }
}
