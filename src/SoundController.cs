/*
 * Plays a kart's sounds over six AudioSources it adds to its object in Awake: primary, secondary,
 * tertiary and weapon channels each remember the sound they play, an over channel takes one-shots
 * and crashes, and an effect channel plays effect sounds. Clips are looked up by Sounds key in the
 * sounds list, and nothing starts while sound is off in the options. UpdateSound swaps or adds the
 * clip for a key at runtime.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundController : MonoBehaviour {
	[System.Serializable]
	public class SoundClip : DictionaryElement<Sounds, AudioClip> {
	}

	public List<SoundClip> sounds = new List<SoundClip>();
	public AudioClip[] crashSounds = new AudioClip[1];

	public Sounds currentSecondarySound = Sounds.None;
	public Sounds currentBoostSound = Sounds.None;
	private Sounds currentSound = Sounds.None;
	private Sounds currentTertiarySound = Sounds.None;
	private Sounds currentWeaponSound = Sounds.None;

	private AudioSource primary;
	private AudioSource secondary;
	private AudioSource tertiary;
	private AudioSource weapon;
	private AudioSource over;
	private AudioSource effect;

	void Awake() {
		primary = gameObject.AddComponent<AudioSource>();
		secondary = gameObject.AddComponent<AudioSource>();
		tertiary = gameObject.AddComponent<AudioSource>();
		weapon = gameObject.AddComponent<AudioSource>();
		over = gameObject.AddComponent<AudioSource>();
		effect = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// A key with no entry gives a null clip.
	/// </summary>
	private AudioClip ClipOf(Sounds sound) {
		SoundClip element = sounds.Find(p => p.key == sound);
		return element == null ? null : element.value;
	}

	private void Play(AudioSource source, AudioClip clip, bool loop) {
		// With sound off this returns before touching the source, so a clip already playing on it
		// keeps playing.
		if (!Singleton<GlobalInformation>.instance.TheOptions.sound)
			return;
		source.clip = clip;
		source.loop = loop;
		source.Play();
	}

	//With skipIfPlaying, the same sound already playing on the channel goes on untouched
	private void PlayOn(AudioSource source, ref Sounds current, Sounds sound, bool loop, bool skipIfPlaying) {
		if (skipIfPlaying && current == sound && source.isPlaying)
			return;
		// The key is recorded even when sound is off, so a later skipIfPlaying call still starts
		// the sound, as the source is not playing.
		current = sound;
		Play(source, ClipOf(sound), loop);
	}

	public void PlaySound(Sounds sound, bool loop, bool skipIfPlaying) {
		PlayOn(primary, ref currentSound, sound, loop, skipIfPlaying);
	}

	public void PlaySecondarySound(Sounds sound, bool loop, bool skipIfPlaying) {
		PlayOn(secondary, ref currentSecondarySound, sound, loop, skipIfPlaying);
	}

	public void PlayTertiarySound(Sounds sound, bool loop, bool skipIfPlaying) {
		PlayOn(tertiary, ref currentTertiarySound, sound, loop, skipIfPlaying);
	}

	public void PlayWeaponSound(Sounds sound, bool loop, bool skipIfPlaying) {
		PlayOn(weapon, ref currentWeaponSound, sound, loop, skipIfPlaying);
	}

	/// <summary>
	/// Clearing the key lets the next skipIfPlaying call start afresh.
	/// </summary>
	public void StopSecondarySound() {
		secondary.Stop();
		currentSecondarySound = Sounds.None;
	}

	//One shot over every other channel
	public void PlayOver(Sounds sound) {
		Play(over, ClipOf(sound), false);
	}

	public void StopPlayOver() {
		over.Stop();
	}

	//Loops a sound on the secondary channel until StopSecondarySound
	public void LoopOver(Sounds sound) {
		PlaySecondarySound(sound, true, false);
	}

	public void PlayCrashSound() {
		// Random.Range with ints excludes the upper bound, so each clip in crashSounds can be
		// chosen.
		Play(over, crashSounds[Random.Range(0, crashSounds.Length)], false);
	}

	public void playSoundEffect(Sounds sound) {
		// Effect sounds never restart while the same one is still playing, and share
		// currentBoostSound as their key.
		PlayOn(effect, ref currentBoostSound, sound, false, true);
	}

	public void stopSoundEffect() {
		effect.Stop();
		currentBoostSound = Sounds.None;
	}

	/// <summary>
	/// A sound already playing keeps its old clip until it is played again.
	/// </summary>
	public void UpdateSound(Sounds sound, AudioClip clip) {
		SoundClip element = sounds.Find(p => p.key == sound);
		if (element == null) {
			element = new SoundClip();
			element.key = sound;
			sounds.Add(element);
		}
		element.value = clip;
	}
}
