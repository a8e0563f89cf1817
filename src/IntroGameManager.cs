/*
 * Plays the pre-race countdown with timed Invoke calls. Input is paused at 0.1 s and the 3, 2, 1
 * appear at 0.5, 1.5 and 2.5 s. "Go" comes at 3.5 s, unpausing input and showing the in-game UI,
 * and the intro screen is hidden at 4 s.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class IntroGameManager : Singleton<IntroGameManager> {
	
	public GameObject introScreen;
	public Text textPos;
	public Button pauseButton;

	public void StartCounter()
	{
		SkateCamera.instance.forceRotation = false;
		pauseButton.gameObject.SetActive(false);
		MusicController.instance.IntroAudio();
		Invoke("pause", 0.1f);
		Invoke("show3", 0.5f);
		Invoke("show2", 1.5f);
		Invoke("show1", 2.5f);
		Invoke("showGo", 3.5f);
		Invoke("dontshow", 4f);
	}

	public void pause()
	{
		InputManager.instance.dPausedState = true;
	}
	
	public void show3()
	{
		textPos.text = "3";
	}
	public void show2()
	{
		textPos.text = "2";
	}
	public void show1()
	{
		textPos.text = "1";
	}
	public void showGo()
	{
		textPos.text = LanguageManager.Instance.GetTextValue("Go");
		
		SkateCamera.instance.forceRotation=false;
		
		EndOfGameManager.instance.ingameUI.SetActive(true);
		InputManager.instance.dPausedState = false;
		// Only single-player races get a pause button back after the countdown.
		if(GlobalInformation.instance.SinglePlayer)
			pauseButton.gameObject.SetActive(true);

		MusicController.instance.UpdateAudioSource();
	}
	public void dontshow()
	{
		introScreen.SetActive(false);
	}

}
