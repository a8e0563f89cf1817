/*
 * Runs SetupInit on every listed CharID during Awake, before any Start.
 */
using UnityEngine;

public class CharacterUIEnableScript : MonoBehaviour {
	
	public CharID[] list;
	// Use this for initialization
	void Awake () {
	
		for(int i =0; i < list.Length; i++)
		{
			list[i].SetupInit();
		}
	
	}
}
