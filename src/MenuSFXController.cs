/*
 * Plays short menu sound effects on a non-looping AudioSource, mapping each MenuSFXCall to its
 * clip in Awake and playing only while the sound option is on.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class MenuSFXController : Singleton<MenuSFXController>
{
	public AudioSource source;
	public AudioClip forward;
	public AudioClip backwards;
	public AudioClip reward;
	public AudioClip purchase;
	
	private Dictionary<MenuSFXCall,AudioClip> soundsToPlay = new Dictionary<MenuSFXCall, AudioClip>();
	
	// Use this for initialization
	void Awake ()
	{
		source = gameObject.GetComponent<AudioSource>();
		soundsToPlay.Add(MenuSFXCall.Forward, forward);
		soundsToPlay.Add(MenuSFXCall.Backwards, backwards);
		soundsToPlay.Add(MenuSFXCall.Reward, reward);
		soundsToPlay.Add(MenuSFXCall.Purchase, purchase);
		source.loop = false;		
	}
	
	public void PlaySound(int i)
	{
		if(Singleton<GlobalInformation>.instance.TheOptions.sound)
		{
			// The int is cast to MenuSFXCall; a value without a mapped clip throws
			// KeyNotFoundException.
			source.clip = soundsToPlay[(MenuSFXCall)i];
			source.Play();
		}
	}
	
}
