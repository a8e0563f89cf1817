/*
 * Keeps one music player across scene loads: a later copy reactivates the first and removes
 * itself, and enabling restarts playback, paused when music is off.
 */
using UnityEngine;

public class BackgroundMusic : Singleton<BackgroundMusic> {
	public AudioSource menuMusic;

	void Awake () {
		menuMusic = GetComponent<AudioSource>();
		if(instance != this) {
			instance.gameObject.SetActive(true);
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	void OnEnable () {
		menuMusic.Play();
		if(!Singleton<GlobalInformation>.instance.TheOptions.music)
			menuMusic.Pause();
	}
}
