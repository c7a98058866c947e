// Stand-in for the audio manager plug-in: prints what would be heard instead of playing it.
using UnityEngine;

public class SoundManager
{
	private static bool _musicMuted;
	private static float _crossDuration;
	private static string _currentMusic;

	public static bool SFXMuted { get; set; }

	public static bool MusicMuted
	{
		get
		{
			return _musicMuted;
		}
		set
		{
			if (value != _musicMuted && _currentMusic != null)
			{
				Debug.Log("Sound: music " + _currentMusic + (value ? " muted" : " unmuted"));
			}
			_musicMuted = value;
		}
	}

	public static void PlaySFX(string name)
	{
		Debug.Log("Sound: effect " + name + (SFXMuted ? " (muted)" : ""));
	}

	public static void PlayConnection(string name, bool restart, int index)
	{
		_currentMusic = name;
		Debug.Log("Sound: music " + name + (_musicMuted ? " (muted)" : ""));
	}

	public static void SetCrossDuration(float seconds)
	{
		_crossDuration = seconds;
	}

	public static void StopMusic()
	{
		_currentMusic = null;
		Debug.Log("Sound: music stopped");
	}
}
