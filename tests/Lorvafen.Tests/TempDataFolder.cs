/*
 * Gives each test a fresh folder under the system temp path and points
 * Application.persistentDataPath at it, so the game's saved files land there; Dispose deletes the
 * folder with its contents. Parallel test runs are off because that path is one setting shared by
 * every test.
 */
using System;
using System.IO;
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lorvafen.Tests
{
    /// <summary>A fresh player data folder for one test, removed afterwards.</summary>
    public sealed class TempDataFolder : IDisposable
    {
        public TempDataFolder()
        {
            this.Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "lorvafen-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(this.Path);
            Application.persistentDataPath = this.Path;
        }

        public string Path { get; private set; }

        public void Dispose()
        {
            try
            {
                Directory.Delete(this.Path, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
