// Stand-in API (not Unity's): what the Unity player does around the game, driven by the host and by tests.
// RunFrame advances time by one fixed step (1/60 s) and runs, in Unity's order: input, due Starts,
// Updates (Spine components animate there), DOTween, the FrameTicked hooks of other stand-ins, coroutines
// waiting on null/seconds/conditions, LateUpdates, destruction of objects destroyed this frame,
// WaitForEndOfFrame coroutines, and the destructions these asked for.
using System;

namespace UnityEngine
{
    public static class EnginePlayer
    {
        private static bool inFrame;

        // The fixed time step of one frame, in seconds.
        public static float FrameStep
        {
            get { return Time.Step; }
        }

        // How many levels of placeholders are made below an object that code or the host created
        // (see Placeholders.cs). Fields deeper than this stay null.
        public static int PlaceholderDepth = 3;

        // The one asset that every serialized field of its type points at, at any depth, as every field of a
        // scene's prefabs that names one prefab asset does (see Placeholders.cs). The host's scene sets them;
        // a type set to null makes the next component of that type added the shared one, before its own fields are filled.
        public static readonly System.Collections.Generic.Dictionary<Type, Object> SharedAssets = new System.Collections.Generic.Dictionary<Type, Object>();

        // Set by Application.Quit(): the host should send OnApplicationQuit and stop.
        public static bool QuitRequested { get; internal set; }

        // The last URL given to Application.OpenURL.
        public static string LastOpenedUrl { get; internal set; }

        // Raised once per frame after DOTween, for other stand-ins that advance with the frames.
        public static event Action FrameTicked;

        // Raised by Reset, after the engine's own state is cleared, for other stand-ins to clear theirs.
        public static event Action Resetting;

        // Raised for every exception that a message, coroutine, callback or hook threw (it is also logged).
        public static event Action<Exception> ExceptionThrown;

        public static void RunFrame()
        {
            if (inFrame)
            {
                throw new InvalidOperationException("EnginePlayer.RunFrame was called from inside a frame.");
            }
            inFrame = true;
            try
            {
                Time.Advance();
                Input.BeginFrame();
                Lifecycle.RunStarts();
                Lifecycle.RunUpdates();
                DG.Tweening.DOTween.Tick(Time.deltaTime);
                RaiseFrameTicked();
                CoroutineScheduler.RunNormal();
                Lifecycle.RunLateUpdates();
                Lifecycle.ProcessDestroys();
                CoroutineScheduler.RunEndOfFrame();
                Lifecycle.ProcessDestroys();
            }
            finally
            {
                inFrame = false;
            }
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                RunFrame();
            }
        }

        // Runs as many frames as it takes for the given seconds of unscaled time to pass.
        public static void RunFor(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.Step - 0.0001);
            RunFrames(frames);
        }

        public static void SendApplicationPause(bool pause)
        {
            Lifecycle.SendApplicationPause(pause);
        }

        public static void SendApplicationQuit()
        {
            Lifecycle.SendApplicationQuit();
            PlayerPrefs.Save();
        }

        // Tests: destroy every object at once (no messages are sent) and clear the stand-ins' static state:
        // scene, coroutines, time, input, screen, PlayerPrefs cache, Resources cache, DOTween tweens,
        // random generator (seeded anew), shared assets, quit request. Application's paths are left as they are.
        public static void Reset()
        {
            Lifecycle.Reset();
            CoroutineScheduler.Reset();
            DG.Tweening.DOTween.ResetAll();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            Random.Reset();
            Application.Reset();
            SharedAssets.Clear();
            QuitRequested = false;
            LastOpenedUrl = null;
            inFrame = false;
            Action handler = Resetting;
            if (handler != null)
            {
                handler();
            }
        }

        internal static void LogException(Exception e)
        {
            Debug.LogError(e.ToString());
            Action<Exception> handler = ExceptionThrown;
            if (handler != null)
            {
                handler(e);
            }
        }

        private static void RaiseFrameTicked()
        {
            Action handler = FrameTicked;
            if (handler == null)
            {
                return;
            }
            foreach (Delegate d in handler.GetInvocationList())
            {
                try
                {
                    ((Action)d)();
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }
        }
    }
}
