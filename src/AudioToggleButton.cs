/*
 * Shows an on or off sprite for one audio channel (effects, music or both) and lets the player
 * toggle it. Start and Update poll the G.Audio mute state every frame, so the sprites also follow
 * mute changes made elsewhere. Toggle mutes the chosen channel, saves the sound state and redraws
 * at once.
 */
using UnityEngine;
using Pi;

public class AudioToggleButton : MonoBehaviour 
{
	public enum SoundButtonType { SFX, Music, Both }
	public SoundButtonType AudioType;
	public GameObject OnSprite, OffSprite;
	
	private bool _isMuted;
	
	void Start () 
	{
		_isMuted = IsMuted();
		Refresh();
	}
	
	void Update () 
	{
		bool isMuted = IsMuted();
		// The sprites are redrawn only when the polled state differs from the cached one.
		if (isMuted != _isMuted)
		{
			_isMuted = isMuted;
			Refresh();
		}
	}
	
	private void Refresh()
	{
		if (_isMuted)
		{
			OnSprite.SetActive(false);
			OffSprite.SetActive(true);
		}
		else
		{
			OnSprite.SetActive(true);
			OffSprite.SetActive(false);
		}
	}
	
	public void Toggle()
	{
		if (AudioType == SoundButtonType.SFX)
			G.Audio.MuteSFX();
		else if (AudioType == SoundButtonType.Music)
			G.Audio.MuteMusic();
		else
		{
			G.Audio.Mute();
		}
		_isMuted = IsMuted();
		SoundState.Save();
		Refresh();
	}
	
	private bool IsMuted()
	{
		if (AudioType == SoundButtonType.SFX)
			return G.Audio.IsSFXMuted;
		else if (AudioType == SoundButtonType.Music)
			return G.Audio.IsMusicMuted;
		return G.Audio.IsMuted;
	}
}
