/*
 * On a start where the flag is set, counts launches in PlayerPrefs and asks for a rating when the
 * stored count reaches askOnNth, then resets it.
 */
using UnityEngine;

public class AskRateOnStart : MonoBehaviour {
	public int currentNth;
	public int askOnNth = 3;
	// Use this for initialization
	void Start () {

		if( !StateTracker.g.flag_askToRate )
			return;
	
		if(PlayerPrefs.HasKey("AskRateOnStartCount")) 
		{
			currentNth = PlayerPrefs.GetInt("AskRateOnStartCount");
		}
		
		// With askOnNth 3 and no stored key, runs store 1, 2 and 3, then the fourth asks and
		// stores 1 again.
		if( currentNth >= askOnNth )
		{
			Debug.Log("Ask the user to rate app now.");
			Singleton<PlatformManager>.instance.AskForRate();
			currentNth = 0;
		}
		
		currentNth++;
		
		PlayerPrefs.SetInt("AskRateOnStartCount", currentNth);
		
		StateTracker.g.flag_askToRate = false;	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
