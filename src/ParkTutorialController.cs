/*
 * Drives the in-race tutorial as a chain of steps. Awake keeps the object only while the stored
 * stage is 1. In that case it turns on GameLogic's tutorial mode and hides the lap, position and
 * silver indicators. Each SetTextZone step shows a localized line and then either schedules the
 * next step with Invoke or raises a waiting flag. Update polls player state, and when a flagged
 * condition holds it clears the flag and calls the following step. The indicators return one by
 * one in steps 14 to 16, and tutorial mode ends in step 17.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class ParkTutorialController : MonoBehaviour {

	public Canvas tutorialScreen;
	public Text textzone;
	public Text weaponText;
	/// <summary>
	/// Each waiting flag is raised by one step and cleared by Update once its condition holds, so
	/// the step that follows it runs a single time.
	/// </summary>
	public bool waitingForLeftSwipe = false;
	public bool waitingForRightSwipe = false;
	public bool waitingForHonkButton = false;
	public bool waitingForBreaking = false;
	public bool waitingForBoost = false;
	public bool waitingForBox = false;
	public bool waitingForWeapon = false;
	public bool waitingForBombTimeout = false;
	public GameObject timeBombPrefab;

	public GameObject hornArrow;
	public GameObject nitroArrow;
	public GameObject weaponArrow;
	public GameObject lapsArrow;
	public GameObject placeArrow;
	public GameObject coinsArrow;
	public TimeBomb timeBomb;

	public GameObject raceLapIndicator;
	public GameObject racePositionIndicator;
	public Vector2 pos;

	public GameObject raceSilverIndicator;

	/// <summary>
	/// Seconds spent at top gear while waiting for the boost; it adds up across frames and is never
	/// reset.
	/// </summary>
	private float timer;

	// Use this for initialization
	void Start () {
		switchOffWeaponText ();
	}

	void Awake () {
		
		if(!Singleton<TutorialManager>.instance.isTutorialDone(2))
		{
			tutorialScreen.gameObject.SetActive (true);

			GameLogic.Instance.tutorialMode = true;

			SetTextZone1 ();
			raceSilverIndicator.SetActive(false);
			racePositionIndicator.SetActive(false);
			raceLapIndicator.SetActive(false);
		}
		//Hide Tutorial
		else
		{
			// When stage 2 is not pending, the controller removes its own object and the tutorial
			// never starts.
			Destroy(this.gameObject);
		}
	}

	public void switchOffWeaponText()
	{
		weaponText.enabled = false;
	}


	public void SetTextZone1()
	{
		textzone.text = LanguageManager.Instance.GetTextValue ("TutorialIngame1");	
		Invoke ("SetTextZone2", 4f);
	}
	
	public void SetTextZone2()
	{
		textzone.text =LanguageManager.Instance.GetTextValue ("TutorialIngame2");
		waitingForLeftSwipe = true;
	}

	public void SetTextZone3()
	{
		textzone.text = LanguageManager.Instance.GetTextValue ("TutorialIngame3");
		waitingForRightSwipe = true;
	}

	public void SetTextZone4()
	{
		textzone.text = LanguageManager.Instance.GetTextValue ("TutorialIngame4");
		Invoke ("SetTextZone5", 2f);
	}
	
	public void SetTextZone5()
	{
		textzone.text =LanguageManager.Instance.GetTextValue ("TutorialIngame5");
		hornArrow.SetActive (true);
		waitingForHonkButton = true;
	}
	
	public void SetTextZone6()
	{
		textzone.text = LanguageManager.Instance.GetTextValue ("TutorialIngame6");
		hornArrow.GetComponent<TutorialArrowController>().Deactivate();
		Invoke ("SetTextZone7", 2f);
	}
	
	public void SetTextZone7()
	{
		textzone.text =LanguageManager.Instance.GetTextValue ("TutorialIngame7");
		waitingForBreaking = true;
	}

	public void SetTextZone8()
	{
		textzone.text = LanguageManager.Instance.GetTextValue ("TutorialIngame8");
		Invoke ("SetTextZone9", 2f);
	}

	public void SetTextZone9()
	{
		textzone.text = LanguageManager.Instance.GetTextValue ("TutorialIngame9");
		nitroArrow.SetActive (true);
		waitingForBoost = true;
	}
	
	public void SetTextZone10()
	{
		textzone.text = LanguageManager.Instance.GetTextValue ("TutorialIngame10");
		nitroArrow.GetComponent<TutorialArrowController>().Deactivate();
		Invoke ("SetTextZone11", 2f);
	}

	public void SetTextZone11()
	{
		textzone.text = LanguageManager.Instance.GetTextValue ("TutorialIngame11");
		
		//Instantiate Boxes
		Instantiate(Resources.Load(Application.loadedLevelName + "Boxes",typeof(GameObject)),new Vector3(0,0,0),Quaternion.identity);
		waitingForBox = true;
	}

	public void SetTextZone12()
	{
		textzone.text = LanguageManager.Instance.GetTextValue ("TutorialIngame12");
		weaponArrow.SetActive (true);
		waitingForWeapon = true;
	}

	public void SetTextZone13()
	{
		textzone.text = LanguageManager.Instance.GetTextValue ("TutorialIngame13");
		Invoke ("SetTextZone13b", 2f);
	}
	
	public void SetTextZone13b()
	{
		weaponArrow.GetComponent<TutorialArrowController>().Deactivate();
		textzone.text = LanguageManager.Instance.GetTextValue ("TutorialIngame13b");
		// The returned bomb is kept so that Update can tell when it has blown and whether it hit
		// the player.
		timeBomb = GameLogic.Instance.ThePlayer.EquipTimedBomb (timeBombPrefab);
		waitingForBombTimeout = true;
	}
	
	/// <summary>
	/// Shown when the bomb missed the player; it reuses the TutorialIngame13 line before going on
	/// to step 14.
	/// </summary>
	public void SetTextZone13c()
	{
		textzone.text = LanguageManager.Instance.GetTextValue ("TutorialIngame13");
		Invoke ("SetTextZone14", 2f);
	}

	/// <summary>
	/// Shown when the bomb hit the player; both bomb outcomes lead to step 14.
	/// </summary>
	public void SetTextZone13d()
	{
		textzone.text = LanguageManager.Instance.GetTextValue ("TutorialIngame13c");
		Invoke ("SetTextZone14", 2f);
	}

	public void SetTextZone14()
	{
		textzone.text = LanguageManager.Instance.GetTextValue ("TutorialIngame14");
		raceLapIndicator.SetActive(true);
		lapsArrow.SetActive (true);
		Invoke ("SetTextZone15", 2f);
	}

	public void SetTextZone15()
	{
		lapsArrow.GetComponent<TutorialArrowController>().Deactivate();
		//lower text
		pos = this.textzone.gameObject.transform.position;
		pos.y -= 35;
		this.textzone.gameObject.transform.position = pos;
		//lower text
		textzone.text = LanguageManager.Instance.GetTextValue ("TutorialIngame15");
		racePositionIndicator.SetActive(true);
		placeArrow.SetActive (true);
		Invoke ("SetTextZone16", 2f);
	}

	public void SetTextZone16()
	{
		placeArrow.GetComponent<TutorialArrowController>().Deactivate();
		textzone.text = LanguageManager.Instance.GetTextValue ("TutorialIngame16");
		raceSilverIndicator.SetActive(true);
		coinsArrow.SetActive (true);
		Invoke ("SetTextZone17", 2f);
	}
	
	public void SetTextZone17()
	{
		coinsArrow.GetComponent<TutorialArrowController>().Deactivate();
		textzone.text = LanguageManager.Instance.GetTextValue ("TutorialIngame17");
		// Tutorial mode ends two seconds before step 18 hides the screen.
		GameLogic.Instance.tutorialMode = false;
		Invoke ("SetTextZone18", 2f);
	}
	
	public void SetTextZone18()
	{
		tutorialScreen.gameObject.SetActive (false);
	}

	void Update () {
		if(waitingForLeftSwipe && GameLogic.Instance.ThePlayer.lastGesture == InputManager.InputGesture.GESTURE_SWIPE_LEFT)
		{
			SetTextZone3();
			waitingForLeftSwipe = false;
		}
		if(waitingForRightSwipe && GameLogic.Instance.ThePlayer.lastGesture == InputManager.InputGesture.GESTURE_SWIPE_RIGHT)
		{
			SetTextZone4();
			waitingForRightSwipe = false;
		}
		if(waitingForHonkButton && GameLogic.Instance.playerhonking)
		{
			waitingForHonkButton = false;
			SetTextZone6();
		}
		if(waitingForBreaking && GameLogic.Instance.ThePlayer.lastGesture == InputManager.InputGesture.GESTURE_SWIPE_DOWN)
		{
			SetTextZone8();
			waitingForBreaking = false;
		}
		// Counts only frames where the current gear equals the maximum gear; e.g. 0.6 s, then a
		// drop, then 0.5 s more still passes the 1 s limit.
		if(waitingForBoost && GameLogic.Instance.ThePlayer.characterLogic.MyGear == GameLogic.Instance.ThePlayer.characterLogic.MaxGear)
		{
			timer += Time.deltaTime;
			if(timer > 1.0f)
			{
				SetTextZone10();
				waitingForBoost = false;
			}

		}
		// Fires once slot 0 holds a power-up; EquipPower(0, 0) is called before moving on to the
		// weapon step.
		if( waitingForBox && GameLogic.Instance.ThePlayer.PowerUpEquipped[0] != null)
		{
			//Re-pickup this box which equip the player
			GameLogic.Instance.ThePlayer.EquipPower(0, 0);
			SetTextZone12();
			waitingForBox = false;
		}
		// An empty slot 0 after the weapon prompt is taken to mean the weapon was used.
		if( waitingForWeapon && GameLogic.Instance.ThePlayer.PowerUpEquipped[0] == null)
		{
			SetTextZone13();
			waitingForWeapon = false;
		}
		// The bomb is read only after step 13b has stored it, because that step is what raises
		// this flag.
		if(waitingForBombTimeout && timeBomb.blown)
		{
			if(!timeBomb.HitPlayer())
			{
				SetTextZone13c();
			}
			else
			{
				SetTextZone13d();
			}
			waitingForBombTimeout = false;
		}
	}

}
