// The start program: loads StartScene and runs frames paced to Application.targetFrameRate in real
// time; typed commands, one a line on standard input, run between frames; end of input quits.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        var lines = new BlockingCollection<string>();
        // Console input is read on a background thread, so the frame loop never blocks on it and
        // the thread does not keep the process alive.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        Scenes.Register();
        SceneManager.LoadScene("StartScene");
        var clock = Stopwatch.StartNew();
        double last = 0, waitUntil = 0;
        while (true)
        {
            int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
            double now = clock.Elapsed.TotalSeconds;
            // The frame's delta is the real time since the last frame, capped at a third of a
            // second so that a long pause does not become one huge step.
            Engine.Frame((float)Math.Min(now - last, 1.0 / 3));
            last = now;
            // During a wait, frames keep running but no new line is taken; end of input quits only
            // once no wait is pending and every line has been taken.
            if (now >= waitUntil)
            {
                if (lines.TryTake(out string line))
                {
                    Console.WriteLine("> " + line);
                    if (Commands.IsWait(line, out float seconds)) waitUntil = now + seconds;
                    else Console.WriteLine(Commands.Run(line));
                }
                else if (lines.IsCompleted) return;
            }
            double next = last + 1.0 / fps - clock.Elapsed.TotalSeconds;
            if (next > 0) Thread.Sleep(TimeSpan.FromSeconds(next));
        }
    }
}
