/// <summary>
/// Declares audio control: settable sound and music volumes, delayed music and effect playback by
/// id, stopping, and game pause with optional mute.
/// </summary>
public interface ISoundManager {
	float SoundVolume { get; set; }
	float MusicVolume { get; set; }

	void PlayMusic(string audioID, float delay = 0f);
	void SetMainThemeMusic(string musicName);
	void PlayMainThemeMusic();
	void Play(string audioID, float delay = 0f);
	void Stop(string audioID);
	void PauseGame(bool pause, bool mute = false);
}
