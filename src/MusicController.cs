/*
 * Picks and plays the music clip: the scene track from audioList keyed by the loaded scene name,
 * or fixed win, loss and intro clips. The music option enables or disables the source on each
 * call, and only the intro plays once instead of looping.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicController : Singleton<MusicController>
{
	public AudioSource musicSource;
	public List<StringAudioClipElement> audioList;
	public AudioClip win;
	public AudioClip loss;
	public AudioClip intro;
	
	public void UpdateAudioSource()
	{
		StringAudioClipElement audioTrack = audioList.Find(p=>p.key == Application.loadedLevelName);   
		// When the scene has no entry, the current clip is kept and restarted.
		if(audioTrack != null)
		{
			musicSource.clip = audioTrack.value;
		}
		
		musicSource.enabled = Singleton<GlobalInformation>.instance.TheOptions.music;
		musicSource.loop = true;
		musicSource.Play();
	}
	
	public void WinAudio()
	{
		musicSource.clip = win;
		musicSource.enabled = Singleton<GlobalInformation>.instance.TheOptions.music;
		musicSource.loop = true;
		musicSource.Play();
	}
	
	public void LossAudio()
	{
		musicSource.clip = loss;
		musicSource.enabled = Singleton<GlobalInformation>.instance.TheOptions.music;
		musicSource.loop = true;
		musicSource.Play();
	}
	
	public void IntroAudio()
	{
		musicSource.clip = intro;
		musicSource.enabled = Singleton<GlobalInformation>.instance.TheOptions.music;
		musicSource.loop = false;
		if(musicSource.isPlaying)
			musicSource.Stop();
		musicSource.Play();
	}
}
