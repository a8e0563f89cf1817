/*
 * Marks the random event done for this run and in PlayerPrefs.
 */
using UnityEngine;

public class RandomEventManager : Singleton<RandomEventManager> {
	public bool eventDone = false;

	public void SetEventDone() {
		eventDone = true;
		PlayerPrefs.SetInt("RandomEventDone", 1);
	}
}
