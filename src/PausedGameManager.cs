/*
 * Runs the pause menu. PauseGame syncs the toggles to the saved options, swaps the HUD for the
 * pause panel and toggles GameLogic's pause. The Toggle handlers write the options back and save
 * them, and ResumeGame and ExitGame each toggle the pause again before returning to the race or
 * leaving to the campaign menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausedGameManager : MonoBehaviour {

	public Toggle allSounds;
	public Toggle musicSounds;
    public Toggle accelerometerToggle;
    public GameObject ingameUI;
    public GameObject pausedUI;
    public string campaignMenuScene;

    public AudioSource[] soundControllers;
	
	//
	// Public
	//
	public void PauseGame()
	{
		allSounds.isOn=GlobalInformation.instance.TheOptions.sound;
		musicSounds.isOn=GlobalInformation.instance.TheOptions.music;
        ingameUI.SetActive(false);
        pausedUI.SetActive(true);
        GameLogic.Instance.PauseToggle();

        // The presence of the "Accelerometer" key, whatever its value, selects accelerometer
        // input.
        if (PlayerPrefs.HasKey("Accelerometer"))
        {
            InputManager.instance.AccelerometerSource(true);
            accelerometerToggle.isOn = true;
        }
        else
        {
            InputManager.instance.AccelerometerSource(false);
            accelerometerToggle.isOn = false;
        }
	}

	public void UpdateSoundState()
	{
		// When no sources were assigned, every AudioSource in the scene is collected once and
		// cached, so sources created later are not affected.
		if(soundControllers.Length == 0)
			soundControllers = GameObject.FindObjectsOfType<AudioSource>();
		
		for(int i = 0; i < soundControllers.Length; i++)
		{
			soundControllers[i].enabled = GlobalInformation.instance.TheOptions.sound;
		}
	}
	
	public void ToggleAllSounds()
	{
		GlobalInformation.instance.TheOptions.sound = allSounds.isOn;
		
		UpdateSoundState();

		MusicController.instance.UpdateAudioSource();

		GlobalInformation.instance.SaveMyValues();
	}

	public void ToggleMusicSounds()
	{
		GlobalInformation.instance.TheOptions.music = musicSounds.isOn;

		MusicController.instance.UpdateAudioSource();

		GlobalInformation.instance.SaveMyValues();
	}

    public void ResumeGame()
    {
        ingameUI.SetActive(true);
        pausedUI.SetActive(false);
        GameLogic.Instance.PauseToggle();
    }
	
	public void ExitGame()
	{
		// Turns the pause off before loading the campaign menu scene, and brings the menu's
		// background music back.
		GameLogic.Instance.PauseToggle();

		BackgroundMusic.instance.gameObject.SetActive(true);

		OnScreenConsole.g.Write("PausedGameManager: ExitGame - " + campaignMenuScene);
        Application.LoadLevel(campaignMenuScene);
        
	}
}
