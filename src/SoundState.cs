using UnityEngine;
using Pi;

/// <summary>
/// Keeps the mute state across restarts.
/// </summary>
public static class SoundState
{
	public static void Save()
	{
		PlayerPrefs.SetInt("SFXMuted", G.Audio.IsSFXMuted ? 1 : 0);
		PlayerPrefs.SetInt("MusicMuted", G.Audio.IsMusicMuted ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static void Load()
	{
		bool sfxMuted = PlayerPrefs.GetInt("SFXMuted") == 1;
		bool musicMuted = PlayerPrefs.GetInt("MusicMuted") == 1;
		// G.Audio only offers toggles, so each one is flipped only where it differs.
		if (G.Audio.IsSFXMuted != sfxMuted)
			G.Audio.MuteSFX();
		if (G.Audio.IsMusicMuted != musicMuted)
			G.Audio.MuteMusic();
	}
}
