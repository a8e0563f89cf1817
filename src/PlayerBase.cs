/*
 * Gives every kart and obstacle script access to the sibling components on its object: each
 * property looks its component up with GetComponent on first use and keeps it.
 */
using UnityEngine;

public class PlayerBase : Photon.MonoBehaviour {
	private CharacterLogic _characterLogic;
	private PlayerLogic _playerLogic;
	private MountCharacter _mountCharacter;
	private KartAI _kartAI;
	private SoundController _soundController;
	private ParticleController _particleController;
	private AnimationController _animationController;

	public CharacterLogic characterLogic { get { return Get(ref _characterLogic); } }
	public PlayerLogic playerLogic { get { return Get(ref _playerLogic); } }
	public MountCharacter mountCharacter { get { return Get(ref _mountCharacter); } }
	public KartAI kartAI { get { return Get(ref _kartAI); } }
	public SoundController soundController { get { return Get(ref _soundController); } }
	public ParticleController particleController { get { return Get(ref _particleController); } }
	public AnimationController animationController { get { return Get(ref _animationController); } }

	/// <summary>
	/// A component the object lacks stays null, so GetComponent runs again on each access until one
	/// is added.
	/// </summary>
	private T Get<T>(ref T cached) where T : Component {
		if (cached == null)
			cached = GetComponent<T>();
		return cached;
	}

	protected void Start() {
	}
}
