using System;
using System.Collections.Generic;
using Lorvafen.Host;
using LORVAFEN.Controllers;
using LORVAFEN.Service;
using LORVAFEN.Views;
using UnityEngine;

namespace Lorvafen.Tests
{
    /// <summary>The game started the way the host starts it, in a test's data folder, driven by frames.</summary>
    internal sealed class StartedGame : IDisposable
    {
        private readonly TempDataFolder _folder;
        private readonly bool _ownsFolder;
        private bool _quit;

        /// <summary>Starts the game and runs frames until the HUD shows.</summary>
        public StartedGame(TempDataFolder folder = null, bool enableCheat = false)
        {
            // The folder is deleted on Dispose only when it was created here; a folder passed in
            // belongs to the caller.
            _ownsFolder = folder == null;
            _folder = folder ?? new TempDataFolder();
            GameScene.Build(_folder.Path, enableCheat);
            // The constructor returns only once the HUD shows, and asserts otherwise after 1200
            // frames.
            RunUntil(() => View<HUDView>() != null);
        }

        /// <summary>A new player who skipped the tutorial with the first dialogue's skip button (shown with the cheat switch on).</summary>
        public static StartedGame PastTutorial(TempDataFolder folder = null)
        {
            // The cheat switch is on because the skip button only shows with it.
            StartedGame game = new StartedGame(folder, true);
            View<DialoguePopup>().OnTutorialSkipClicked();
            // Waits for both the finished tutorial and the last dialogue to close.
            game.RunUntil(() => game.Logic.TutorialController.IsTutorialFinished() && View<DialoguePopup>() == null);
            return game;
        }

        public GameLogicController Logic => GameLogicController.Instance;

        public UserService UserService => (UserService)GameLogicController.Instance.UserDataService;

        /// <summary>The view of that type that is showing, or null.</summary>
        public static T View<T>() where T : Component
        {
            T view = UnityEngine.Object.FindObjectOfType<T>();
            // An inactive object counts as not showing.
            return view != null && view.gameObject.activeInHierarchy ? view : null;
        }

        /// <summary>Runs frames until a view of that type shows, a DefaultView done with its animation, and returns it.</summary>
        public T Shown<T>() where T : Component
        {
            // A DefaultView is only returned once it stops being busy.
            RunUntil(() => View<T>() != null && !(View<T>() is DefaultView view && view.IsBusy()));
            return View<T>();
        }

        /// <summary>The player types a value into a settings cheat button's input (the cheat switch is on) and closes the settings.</summary>
        public void Cheat(int button, long value)
        {
            View<HUDView>().OnSettingClicked();
            SettingView settings = Shown<SettingView>();
            settings.OnBtnCheat(button);
            Shown<InputPopup>().InputField.text = value.ToString();
            View<InputPopup>().OnOkClicked();
            // The input popup has to be gone before the settings are closed.
            RunUntil(() => View<InputPopup>() == null);
            settings.OnBtnCloseClick();
            RunUntil(() => View<HUDView>() != null);
        }

        /// <summary>A value read from the player's database file.</summary>
        public static T Saved<T>(string sql)
        {
            using (SQLiteConnection connection = new SQLiteConnection(LORVAFEN.Common.GetFilePath("user.gamedata")))
            {
                return connection.ExecuteScalar<T>(sql);
            }
        }

        /// <summary>
        /// `done` is checked before each frame, so no frame runs if it already holds. Failing after
        /// `maxFrames` frames is an assert, not a timeout.
        /// </summary>
        public void RunUntil(Func<bool> done, int maxFrames = 1200)
        {
            for (int i = 0; i < maxFrames && !done(); i++)
            {
                EnginePlayer.RunFrame();
            }

            Assert.True(done(), "the game did not get there in " + maxFrames + " frames");
        }

        public void Quit()
        {
            // The quit is sent once only, even when a test quits before Dispose does.
            if (!_quit)
            {
                _quit = true;
                EnginePlayer.SendApplicationQuit();
            }
        }

        public void Dispose()
        {
            Quit();
            EnginePlayer.Reset();
            if (_ownsFolder)
            {
                _folder.Dispose();
            }
        }
    }

    /// <summary>What the frame loop caught while the game ran, as text.</summary>
    internal sealed class Thrown : IDisposable
    {
        public readonly List<string> List = new List<string>();
        public string Step;
        /// <summary>
        /// Every exception the frame loop raises is recorded while this object is alive. `Step`
        /// labels where it happened.
        /// </summary>
        public Thrown() { EnginePlayer.ExceptionThrown += OnThrown; }
        private void OnThrown(Exception e) { List.Add(Step + ": " + e); }
        public void Dispose() { EnginePlayer.ExceptionThrown -= OnThrown; }
    }
}
