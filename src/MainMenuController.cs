/*
 * Runs the main-menu intro tutorial and ends any multiplayer session left open. At stage 0, Start
 * opens the tutorial canvas, and the text steps advance through UI buttons and Invoke timers.
 * SetTextZone2 chains to SetTextZone3 after 2 seconds. SetForTutorial2 saves stage 1 and loads the
 * park tutorial after 1 second. CompleteTutorial instead jumps to stage 100, so none of the stage
 * 1 to 4 checks is pending any more.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class MainMenuController : MonoBehaviour {

	public Canvas tutorialScreen;
	public Text textzone;
	public GameObject part2Pannel;
	public GameObject part3Pannel;
	GameObject sound;
	public GameObject failedMultiplayerConnection;

	void Start () {
		if(!Singleton<TutorialManager>.instance.isTutorialDone(1))
		{
			tutorialScreen.gameObject.SetActive (true);
			SetTextZone1 ();
		}
		//this is to stop the music
		sound = GameObject.Find("Menu Music");
		// The flag is reset before the notice is shown, so the failed-connection panel appears
		// once for each time the flag is set.
		if(PlayerPrefs.GetInt ("MultiPlayerDC") == 1)
		{
			PlayerPrefs.SetInt ("MultiPlayerDC", 0);
			failedMultiplayerConnection.SetActive(true);
		}
		// Leaves any Photon session on entering the menu; networked objects are destroyed only
		// while still in a room.
		if(PhotonNetwork.connected)
		{
			if(PhotonNetwork.inRoom)
			{
				PhotonNetwork.DestroyAll();
			}
			PhotonNetwork.Disconnect ();
		}
	}

	public void SetTextZone1()
	{
		textzone.text = LanguageManager.Instance.GetTextValue ("TutorialMainText1");	
		part2Pannel.SetActive (true);
	}
	
	public void SetTextZone2()
	{
		string character = string.Empty;
		
		// Index 0, 1 or 2 picks a name for the format string; any other index leaves the empty
		// string in its place.
		switch(Singleton<GlobalInformation>.instance.SelectedCharacter)
		{
		case 0:
			character = "Monk";
			break;
		case 1:
			character = "Tig";
			break;
		case 2:
			character = "Shark";
			break;
		}

		textzone.text = string.Format(LanguageManager.Instance.GetTextValue ("TutorialMainText2"), character);
		part2Pannel.SetActive (false);
		Invoke ("SetTextZone3", 2f);
	}
	
	public void SetTextZone3()
	{
		textzone.text =LanguageManager.Instance.GetTextValue ("TutorialMainText3");
		part3Pannel.SetActive (true);
	}

	public void SetForTutorial2()
	{
		textzone.text = LanguageManager.Instance.GetTextValue ("TutorialMainText4");
		part3Pannel.SetActive (false);
		Singleton<TutorialManager>.instance.SetStage(1);
		Invoke ("LoadTutorialLevel", 1f);
		sound.SetActive(false);
	}

	public void LoadTutorialLevel()
	{
		StateTracker.g.flag_isTutorial = true;
		PlayerPrefs.SetString ("LoadingLevel", "Park");
		//Setup game
		Singleton<GlobalInformation>.instance.SinglePlayer = true;
		Singleton<GlobalInformation>.instance.SelectedGameMode = GameMode.ArcadeRace;
		Singleton<GlobalInformation>.instance.SaveMyValues ();
		OnScreenConsole.g.Write ("MainMenuConroller: LoadTutorialLevel - IntLoadingLevel - Park");
		Application.LoadLevel("IntLoadingLevel");
	}

	public void CompleteTutorial()
	{
		part3Pannel.SetActive (false);
		Singleton<TutorialManager>.instance.SetStage(100);
		tutorialScreen.gameObject.SetActive (false);
	}

	public void ForceTutorial()
	{
		StateTracker.g.flag_isMultiplayer = false;
		sound.SetActive (false);
		Singleton<TutorialManager>.instance.SetStage(1);
		LoadTutorialLevel ();
	}
}
