/*
 * Wraps the static AudioController with two volume categories, music and sound. Their levels are
 * saved to PlayerPrefs whenever set and are restored by Init. The class tracks the current music
 * id so a repeated request for the same track does not restart it, and it keeps a main theme that
 * can be changed. While the game is paused it dims or mutes both categories without overwriting
 * the saved levels. MusicName and SFX hold the audio id strings passed to these methods.
 */
using System;
using UnityEngine;

public class SoundManager : MonoBehaviour, IDisposable, ISoundManager {
	private const string MusicVolumeKey = "music_volume";
	private const string SoundVolumeKey = "sound_volume";
	private const string CategoryMusic = "Music";
	private const string CategorySound = "Sound";

	private string _playingMusicId;
	private string _mainThemeMusic = MusicName.MainTheme;

	/// <summary>
	/// Either level that was never saved defaults to full volume, 1. Assigning through the
	/// properties also writes the keys, so PauseGame's later reads find them.
	/// </summary>
	public void Init() {
		var musicVolume = PlayerPrefs.GetFloat(MusicVolumeKey, 1f);
		var soundVolume = PlayerPrefs.GetFloat(SoundVolumeKey, 1f);

		MusicVolume = musicVolume;
		SoundVolume = soundVolume;
	}

	public void PlayMusicPlaylist() {
		AudioController.PlayMusicPlaylist();
	}

	public void PlayMusic(string audioID, float delay = 0f) {
		// Requesting the id that is already playing does nothing, so the track is not restarted.
		// StopMusic clears the id so the same track can be played again.
		if (audioID != _playingMusicId) {
			StopMusic();
			_playingMusicId = audioID;
			AudioController.PlayMusic(audioID, MusicVolume, delay);
		}
	}

	/// <summary>
	/// Plays the new theme right away, but only when the name changes. Because the initial theme is
	/// MainTheme, SetMainThemeMusic(MusicName.MainTheme) does nothing, not even play.
	/// </summary>
	public void SetMainThemeMusic(string musicName) {
		if (_mainThemeMusic != musicName) {
			_mainThemeMusic = musicName;
			PlayMainThemeMusic();
		}
	}

	public void PlayMainThemeMusic() {
		PlayMusic(_mainThemeMusic);
	}

	public void StopMusic() {
		_playingMusicId = null;
		AudioController.StopMusic();
	}

	public void Play(string audioID, float delay = 0f) {
		AudioController.Play(audioID, SoundVolume, delay);
	}

	public void Stop(string audioID) {
		AudioController.Stop(audioID);
	}

	public bool IsPlaying(string audioID) {
		return AudioController.IsPlaying(audioID);
	}

	/// <summary>
	/// The getter reads the live category volume, which PauseGame may have lowered. The setter also
	/// saves the value as the level to restore.
	/// </summary>
	public float SoundVolume {
		get {
			return AudioController.GetCategoryVolume(CategorySound);
		}
		set {
			AudioController.SetCategoryVolume(CategorySound, value);
			PlayerPrefs.SetFloat(SoundVolumeKey, value);
		}
	}

	public float MusicVolume {
		get {
			return AudioController.GetCategoryVolume(CategoryMusic);
		}
		set {
			AudioController.SetCategoryVolume(CategoryMusic, value);
			PlayerPrefs.SetFloat(MusicVolumeKey, value);
		}
	}

	/// <summary>
	/// Scales the saved levels rather than the live ones, so repeated pauses do not compound. For
	/// example, saved music 0.8 becomes 0.4 when paused, 0 when muted, and 0.8 again on resume.
	/// PlayerPrefs.GetFloat with no default returns 0 for a missing key, so Init should have run
	/// first.
	/// </summary>
	public void PauseGame(bool pause, bool mute = false) {
		if (pause) {
			//In background
			var backgroundVolume = mute ? 0f : 0.5f;
			AudioController.SetCategoryVolume(CategoryMusic, PlayerPrefs.GetFloat(MusicVolumeKey) * backgroundVolume);
			AudioController.SetCategoryVolume(CategorySound, PlayerPrefs.GetFloat(SoundVolumeKey) * backgroundVolume);
		} else {
			//Come back form background
			AudioController.SetCategoryVolume(CategoryMusic, PlayerPrefs.GetFloat(MusicVolumeKey));
			AudioController.SetCategoryVolume(CategorySound, PlayerPrefs.GetFloat(SoundVolumeKey));
		}
	}

	#region IDisposable
	/// <summary>
	/// Follows the standard dispose pattern. GC.SuppressFinalize skips finalization for this
	/// object.
	/// </summary>
	public void Dispose() {
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	void Dispose(bool isDisposing) {
		if (isDisposing) {
		}
	}
	#endregion
}

/// <summary>
/// Music ids for PlayMusic and SetMainThemeMusic. Each value matches its field name.
/// </summary>
public class MusicName {
	public const string MainTheme = "MainTheme";
	public const string AuctionTheme = "AuctionTheme";
	public const string GachaTheme = "GachaTheme";
	public const string ThiefTheme = "ThiefTheme";
	public const string NewBeginningTheme = "NewBeginningTheme";
}

/// <summary>
/// Audio ids for Play. The SpendCoin, SpendGem, ButtonClick, DialogueClick and ThiefTextClick
/// fields all hold the OpenPanel id, so they play the same clip.
/// </summary>
public class SFX {
	public const string LORVAFEN_SFX_GENERAL_OpenPanel = "LORVAFEN_SFX_GENERAL_OpenPanel";
	public const string LORVAFEN_SFX_GENERAL_ClosePanel = "LORVAFEN_SFX_GENERAL_ClosePanel";
	public const string LORVAFEN_SFX_AUCTION_BidPlayer = "LORVAFEN_SFX_AUCTION_BidPlayer";
	public const string LORVAFEN_SFX_AUCTION_BidCom = "LORVAFEN_SFX_AUCTION_BidCom";
	public const string LORVAFEN_SFX_AUCTION_Sold = "LORVAFEN_SFX_AUCTION_Sold";
	public const string LORVAFEN_SFX_AUCTION_CurtainClose = "LORVAFEN_SFX_AUCTION_CurtainClose";
	public const string LORVAFEN_SFX_AUCTION_CurtainOpen = "LORVAFEN_SFX_AUCTION_CurtainOpen";
	public const string LORVAFEN_SFX_GENERAL_CaretakerUpgrade = "LORVAFEN_SFX_GENERAL_CaretakerUpgrade";
	public const string LORVAFEN_SFX_GACHA_KnockLight = "LORVAFEN_SFX_GACHA_KnockLight";
	public const string LORVAFEN_SFX_GACHA_Reveal = "LORVAFEN_SFX_GACHA_Reveal";
	public const string LORVAFEN_SFX_GACHA_KnockHeavy = "LORVAFEN_SFX_GACHA_KnockHeavy";
	public const string LORVAFEN_SFX_GENERAL_BoxReveal = "LORVAFEN_SFX_GENERAL_BoxReveal";
	public const string LORVAFEN_SFX_GENERAL_CoinBling = "LORVAFEN_SFX_GENERAL_CoinBling";
	public const string LORVAFEN_SFX_GENERAL_CoinReceive = "LORVAFEN_SFX_GENERAL_CoinReceive";
	public const string LORVAFEN_SFX_GENERAL_RequestAlert = "LORVAFEN_SFX_GENERAL_RequestAlert";
	public const string LORVAFEN_SFX_GENERAL_RequestPopup = "LORVAFEN_SFX_GENERAL_RequestPopup";
	public const string LORVAFEN_SFX_AUCTION_ArtifactReal = "LORVAFEN_SFX_AUCTION_ArtifactReal";
	public const string LORVAFEN_SFX_AUCTION_ArtifactFake = "LORVAFEN_SFX_AUCTION_ArtifactFake";
	public const string LORVAFEN_SFX_AUCTION_ArtifactBox = "LORVAFEN_SFX_AUCTION_ArtifactBox";
	public const string LORVAFEN_SFX_GENERAL_TapBubble = "LORVAFEN_SFX_GENERAL_TapBubble";
	public const string LORVAFEN_SFX_GENERAL_TrendChange = "LORVAFEN_SFX_GENERAL_TrendChange";
	public const string LORVAFEN_SFX_GENERAL_SpendCoin = "LORVAFEN_SFX_GENERAL_OpenPanel";
	public const string LORVAFEN_SFX_GENERAL_SpendGem = "LORVAFEN_SFX_GENERAL_OpenPanel";
	public const string LORVAFEN_SFX_GENERAL_ButtonClick = "LORVAFEN_SFX_GENERAL_OpenPanel";
	public const string LORVAFEN_SFX_GENERAL_DialogueClick = "LORVAFEN_SFX_GENERAL_OpenPanel";
	public const string LORVAFEN_SFX_GENERAL_ThiefTextClick = "LORVAFEN_SFX_GENERAL_OpenPanel";

	public const string LORVAFEN_SFX_TUTORIAL_card_lands = "LORVAFEN_SFX_TUTORIAL_card_lands";
	public const string LORVAFEN_SFX_TUTORIAL_thief_appears = "LORVAFEN_SFX_TUTORIAL_thief_appears";
	public const string LORVAFEN_SFX_TUTORIAL_thief_disappears = "LORVAFEN_SFX_TUTORIAL_thief_disappears";
	public const string LORVAFEN_SFX_TUTORIAL_thief_runs = "LORVAFEN_SFX_TUTORIAL_thief_runs";
	public const string LORVAFEN_SFX_TUTORIAL_thief_steals_painting = "LORVAFEN_SFX_TUTORIAL_thief_steals_painting";
	public const string LORVAFEN_SFX_TUTORIAL_wilfred_despair = "LORVAFEN_SFX_TUTORIAL_wilfred_despair";

	public const string VOX_going_once = "VOX_going_once";
	public const string VOX_going_three = "VOX_going_three";
	public const string VOX_going_twice = "VOX_going_twice";
	public const string VOX_sold = "VOX_sold";
	public const string VOX_babble_2 = "VOX_babble_2";
	public const string VOX_babble_1 = "VOX_babble_1";
	public const string VOX_babble_1_short = "VOX_babble_1_short";

	public const string SFX_paper_shuffling = "SFX_paper_shuffling";
}
