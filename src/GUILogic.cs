/*
 * Drives the in-race HUD: the nitro gauge, the race-progress markers, the honk and power-up
 * buttons, and the lap, coin, timer, checkpoint and position texts. Each frame, Update swaps the
 * honk and pick-up buttons according to pickUpAcquired and GameLogic.powerUpUsed, and resizes the
 * nitro gauge from the player's nitro coefficient. Other components push values in through the
 * public Update and Show methods and find this component through the static Instance.
 */
using SmartLocalization;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GUILogic : MonoBehaviour {
	
	public Button HonkButton;
	public Button NitroButton;
	public Image PlayersPosBG;

	public GameObject Targetting;

	public GameObject PosImgPrefab;
	public GameObject PlayerPosImgPrefab;
	
	public List<Button> UseButtons = new List<Button>();

	public Text weaponName;
	public Text SilverCoins;
	public Text CurrentLap;
	float fullNitroHeight;
	private Vector3 fullNitroPos;
	
	List<Image> playerPosImgs = new List<Image>();
	
	private PlayerLogic thePlayer;
	private Image nitro;

	public Text timeAttackTimerText;
	public Text checkpointCollectorText;
	public Text positionText;

	private GameObject t;
	private PowerUp p;
	
	//
	//Internal
	//
	public static GUILogic Instance
	{
		get { 
			if (!_instance)
			{
				_instance = FindObjectOfType<GUILogic>();
				if (!_instance)
				{
					//This will fire if GUILogic does not exist in the scene, but is called from elsewhere
					return null;
				}
			}
			return _instance;
		}
	}
	
	static GUILogic _instance;
	
	
	bool pickUpAcquired =false;
	int pickUpPos;
	
	/// <summary>
	/// Measures the nitro image at full height and then collapses it to zero height; Update grows
	/// it again from the stored height and position.
	/// </summary>
	void Start() {
		pickUpAcquired = false;


		NitroButton.gameObject.SetActive(false);


		nitro = NitroButton.GetComponent<Image>();

		NitroButton.gameObject.SetActive(true);
		fullNitroHeight = nitro.GetComponent<RectTransform>().sizeDelta.y;
		nitro.GetComponent<RectTransform>().sizeDelta = new Vector2(nitro.GetComponent<RectTransform>().sizeDelta.x, 0);
		fullNitroPos = nitro.transform.localPosition;

		UpdateCheckpoints(0);
	}
	
	public void ShowTargeting()
	{
		Targetting.SetActive(true);
	}
	
	public void HideTargeting()
	{
		Targetting.SetActive(false);

		GameLogic.Instance.ThePlayer.soundController.StopSecondarySound();
	}

	/// <summary>
	/// Places racer pl's marker along the progress bar, with pos as a fraction of the race capped
	/// at 1. Markers are created lazily until there is one for each racer. Time Attack shows no
	/// markers.
	/// </summary>
	public void UpdatePlayerPos(int pl, float pos)
	{
		if(GlobalInformation.instance.SelectedGameMode != GameMode.TimeAttack)
		{
			if (pos > 1)
				pos = 1;

			int nrRacers = GameLogic.Instance.racers.Count;

			if(playerPosImgs.Count != nrRacers)
			{
				int aux = 0;

				for(int i = 0; i < nrRacers; i++)
                {
                    if (i >= playerPosImgs.Count)
                    {
                        GameObject img;
						if (GameLogic.Instance.racers[i] == GameLogic.Instance.ThePlayer)
						{
							img = Instantiate(PlayerPosImgPrefab) as GameObject;
							aux = i;
						}
						else
							img = Instantiate(PosImgPrefab) as GameObject;

                        img.transform.SetParent(PlayersPosBG.transform);
                        img.transform.localPosition = Vector3.zero;
                        playerPosImgs.Add(img.GetComponent<Image>());
                    }
				}
                // Re-parenting moves the player's marker to the end of the sibling list, so it
                // draws on top of the others.
                playerPosImgs[aux].transform.SetParent(null);
                playerPosImgs[aux].transform.SetParent(PlayersPosBG.transform);
				playerPosImgs[aux].transform.localPosition = Vector3.zero;
			}

            GameObject p = playerPosImgs[pl].gameObject;
            Vector3 c = p.transform.localPosition;

            // The marker's x is the bar's left edge plus the marker's width plus pos times the
            // bar's width. For example, a bar at x 0 that is 400 wide, with a marker 20 wide and
            // pos 0.5, gives -200 + 20 + 200 = 20.
            c.x = PlayersPosBG.transform.localPosition.x - PlayersPosBG.GetComponent<RectTransform>().sizeDelta.x / 2 + p.GetComponent<RectTransform>().sizeDelta.x
                        + PlayersPosBG.GetComponent<RectTransform>().sizeDelta.x * pos;
            p.transform.localPosition = c;
        }
	}

	void GearUpReady()
	{
		NitroButton.gameObject.SetActive(true);
		NitroButton.interactable = true;
	}
	
	void GearUpOff()
	{
		NitroButton.interactable = false;
	}
	

	/// <summary>
	/// Records which use-button slot holds the pickup, then shows that slot with the pickup's
	/// sprite and name in place of the honk button.
	/// </summary>
	public void PickedUp(PowerUp pickup,int pos)
	{
		pickUpPos = pos;
		p=pickup;
		pickUpAcquired = true;
		HonkButton.gameObject.SetActive(false);
		UseButtons[pickUpPos].gameObject.SetActive(true);

		UseButtons[pos].interactable=true;
		UseButtons[pos].GetComponent<Image>().sprite=pickup.UIgraphic;

		weaponName.text=getWeaponName();
	}

	public string getWeaponName()
	{
		return p.typeOfPowerup.ToString();
	}

	public void setWeaponName(string s)
	{
		weaponName.text=s;
	}

	public void showHonkButton(){
		HonkButton.gameObject.SetActive(true);
	}
	public void hideHonkButton(){
		HonkButton.gameObject.SetActive(false);
	}

	public void hidePickUpButton(){
		UseButtons [pickUpPos].gameObject.SetActive (false);
	}
	
	public void showPickUpButton(){
		UseButtons [pickUpPos].gameObject.SetActive (true);
	}

	/// <summary>
	/// Runs every frame. After GameLogic sets powerUpUsed, pickUpAcquired is cleared, so on the
	/// next frame the honk button returns, the slot is hidden and powerUpUsed is reset.
	/// </summary>
	public void honkAndPickUpButtonToggle(){
		if(pickUpAcquired==false){
			showHonkButton();
			hidePickUpButton();
			GameLogic.Instance.powerUpUsed=false;
		}
		
		if(pickUpAcquired==true){
			hideHonkButton();
			showPickUpButton();
		}

		if(GameLogic.Instance.powerUpUsed)
			pickUpAcquired=false;
	}

	/// <summary>
	/// On the first frame that finds the player, the player is only cached; the gauge starts
	/// updating on the frame after.
	/// </summary>
	void Update()
	{
		honkAndPickUpButtonToggle();
		if (GameLogic.Instance.ThePlayer != null && thePlayer == null)
		{
			thePlayer = GameLogic.Instance.ThePlayer;
		}
		else if (thePlayer != null && nitro != null)
		{
			var v2ImgSize = nitro.GetComponent<RectTransform>().sizeDelta;
			var v3ImgPos = fullNitroPos;
			// Scales the height by the nitro coefficient and lowers the centre by half the missing
			// height, so the bottom edge stays fixed. For example, a full height of 100 and a
			// coefficient of 0.4 give a height of 40 and a centre 30 lower.
			v2ImgSize.y = fullNitroHeight * thePlayer.characterLogic.NitroTimeCoefficient();
			v3ImgPos.y -= fullNitroHeight / 2 - v2ImgSize.y / 2;
			
			nitro.transform.localPosition = v3ImgPos;
			nitro.GetComponent<RectTransform>().sizeDelta = v2ImgSize;
		}
	}

	public void RestartApp()
	{
        OnScreenConsole.g.Write("GUILogic: RestartApp - VTREE");
		Application.LoadLevel("VTREE");
	}

	/// <summary>
	/// Hides the position bar and lap counter, resets the lap text to lap 1, and clears targeting
	/// along with its secondary sound; DisableReset shows the bar and counter again.
	/// </summary>
	public void EnableReset()
	{
		PlayersPosBG.gameObject.SetActive(false);
		CurrentLap.gameObject.SetActive(false);
		CurrentLap.text = "1/" + GameLogic.Instance.nLaps;
		HideTargeting();
	}

	public void DisableReset()
	{
		PlayersPosBG.gameObject.SetActive(true);
		CurrentLap.gameObject.SetActive(true);
	}

	public void UpdateSilverCoin(int coins)
	{
		SilverCoins.text = string.Empty + coins;
	}

	public void UpdateLap(int current, int total)
	{
		CurrentLap.text = current + "/" + total;
	}

	public void UpdateTimeAttackTimer(float timer)
	{
		// The "0" format rounds the timer to whole seconds.
		timeAttackTimerText.text = timer.ToString("0");
	}

	public void UpdateCheckpoints(int collected)
	{
		checkpointCollectorText.text = string.Format("c: {0}", collected);
	}

	public void UpdatePositionText(int position)
	{
		positionText.text = string.Format("#{0}", position);
	}

	public void CanUsePowerups(bool flag)
	{
		foreach(var p in UseButtons)
		{
			p.interactable = flag;
		}
	}
}
