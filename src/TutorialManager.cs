/*
 * Keeps tutorial progress across scenes and saves each stage change to PlayerPrefs at once.
 */
using UnityEngine;

public class TutorialManager : Singleton<TutorialManager> 
{
	public int tutorialStage = 0;

	// Use this for initialization
	void Start () {

		DontDestroyOnLoad(this.gameObject);

		if(PlayerPrefs.HasKey("tutorialprogess"))
		{
			tutorialStage = PlayerPrefs.GetInt("tutorialprogess");
		}
	}

	public bool isTutorialDone(int stage)
	{
		// Only the step right after the stored stage is pending: stage 2 makes isTutorialDone(3)
		// false.
		if(tutorialStage == stage - 1)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	public void SetStage(int i)
	{
		tutorialStage = i;
		PlayerPrefs.SetInt("tutorialprogess", tutorialStage);
	}
}
