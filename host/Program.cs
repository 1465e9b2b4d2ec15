/*
 * Reads the options over the environment default, builds the scene, then repeats key reading and
 * RunFrame on a fixed schedule. The loop ends when the signal handlers set the shared stop flag or
 * when EnginePlayer.QuitRequested is set. The quit message is sent only after the loop, so the
 * frame under way always finishes first.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;

namespace Lorvafen.Host
{
    /// <summary>
    /// The start: does the Unity player's part. Builds the scene, then runs frames at 60 a second until
    /// stopped (Ctrl-C or SIGTERM), and on stop sends OnApplicationQuit. Escape on the console is the back button.
    /// Usage: lorvafen [--data FOLDER] [--cheat]   (the data folder defaults to $LORVAFEN_DATA or ~/.lorvafen)
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dataFolder = Environment.GetEnvironmentVariable("LORVAFEN_DATA")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".lorvafen");
            bool enableCheat = false;
            for (int i = 0; i < args.Length; i++)
            {
                // A --data with no value after it is ignored and the default stays; arguments that
                // are not recognised are skipped.
                if (args[i] == "--data" && i + 1 < args.Length)
                {
                    // The pre-increment uses up the value, so the next pass does not read it as an
                    // option.
                    dataFolder = args[++i];
                }
                else if (args[i] == "--cheat")
                {
                    enableCheat = true;
                }
            }

            // Creates the folder and any missing parents; a folder that already exists keeps its
            // data.
            Directory.CreateDirectory(dataFolder);
            Console.WriteLine("LORVAFEN: player data in " + dataFolder);

            bool stopped = false;
            Action<PosixSignalContext> stop = context =>
            {
                // Cancelling keeps the runtime from ending the process on the signal, so the loop
                // can exit and the quit message still goes out.
                context.Cancel = true;
                stopped = true;
            };
            using PosixSignalRegistration interrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, stop);
            using PosixSignalRegistration terminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, stop);

            GameScene.Build(dataFolder, enableCheat);

            Stopwatch clock = Stopwatch.StartNew();
            long frame = 0;
            while (!stopped && !EnginePlayer.QuitRequested)
            {
                ReadKeys();
                EnginePlayer.RunFrame();
                frame++;
                // The wait is measured against a fixed timeline from the start, not from the last
                // frame, so lateness does not pile up. After frame 3 the target is 50 ms, and if
                // 46 ms have passed it sleeps 4 ms. A late loop skips sleeping until it catches
                // up.
                int wait = (int)(frame * 1000 / 60 - clock.ElapsedMilliseconds);
                if (wait > 0)
                {
                    Thread.Sleep(wait);
                }
            }

            EnginePlayer.SendApplicationQuit();
            Console.WriteLine("LORVAFEN: stopped");
            return 0;
        }

        private static void ReadKeys()
        {
            Input.ReleaseKey(KeyCode.Escape);
            // Console.KeyAvailable throws when input is redirected, hence the check. Every queued
            // key is read, so several Escapes in one frame count as one press.
            while (!Console.IsInputRedirected && Console.KeyAvailable)
            {
                if (Console.ReadKey(true).Key == ConsoleKey.Escape)
                {
                    Input.PressKey(KeyCode.Escape);
                }
            }
        }
    }
}
