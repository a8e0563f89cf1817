/*
 * Keeps the first StateTracker alive across scene loads as the static g holding game-wide flags;
 * later copies destroy their object.
 */
using UnityEngine;

public class StateTracker : MonoBehaviour {
	public static StateTracker g = null;

	public bool flag_isMultiplayer = false;
	public bool flag_isTutorial = false;
	public bool flag_askToRate = true;

	void Awake () {
		if(StateTracker.g != null && StateTracker.g != this) {
			Destroy(gameObject);
			return;
		}
		StateTracker.g = this;
		DontDestroyOnLoad(transform.gameObject);
	}
}
