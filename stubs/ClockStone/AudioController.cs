// Stand-in for AudioController (ClockStone Audio Toolkit, global namespace): no sound. The calls keep
// what they are given: category volumes (1 until set) read back, the music that plays until stopped,
// and the last sound played. CurrentMusic, LastPlayed and Clear() are the stand-in's own.
using System.Collections.Generic;

public static class AudioController
{
    private static readonly Dictionary<string, float> CategoryVolumes = new Dictionary<string, float>();

    /// <summary>Stand-in only: the music playing, null when none.</summary>
    public static string CurrentMusic { get; private set; }

    /// <summary>Stand-in only: the audio id of the last Play call.</summary>
    public static string LastPlayed { get; private set; }

    public static void Play(string audioID, float volume, float delay = 0, float startTime = 0)
    {
        LastPlayed = audioID;
    }

    public static void PlayMusic(string audioID, float volume = 1, float delay = 0, float startTime = 0)
    {
        CurrentMusic = audioID;
    }

    public static void PlayMusicPlaylist()
    {
    }

    /// <summary>A sound effect has no length here, so only the music is ever playing.</summary>
    public static bool IsPlaying(string audioID)
    {
        return audioID != null && audioID == CurrentMusic;
    }

    public static bool Stop(string audioID)
    {
        if (IsPlaying(audioID))
        {
            CurrentMusic = null;
            return true;
        }

        return false;
    }

    public static bool StopMusic()
    {
        bool wasPlaying = CurrentMusic != null;
        CurrentMusic = null;
        return wasPlaying;
    }

    public static float GetCategoryVolume(string name)
    {
        float volume;
        return CategoryVolumes.TryGetValue(name, out volume) ? volume : 1f;
    }

    public static void SetCategoryVolume(string name, float volume)
    {
        CategoryVolumes[name] = volume;
    }

    /// <summary>Stand-in only (tests): forgets volumes, music and the last sound.</summary>
    public static void Clear()
    {
        CategoryVolumes.Clear();
        CurrentMusic = null;
        LastPlayed = null;
    }
}
