/*
 * Drives the customization menu. It finds its popups and labels by tag on Awake, handles character
 * selection and the silver balance, and routes confirmed purchases. A character purchase is marked
 * by selectedCharTemp differing from the saved selected character. Any other purchase goes to
 * toCallback, the CustomizationUI row that last registered itself. Settings and selections are
 * written to GlobalInformation and saved after each change, and scene loads set mode flags on
 * StateTracker.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuLogic : MonoBehaviour
{
	public string NextScene;
	
	public SetUpHonks 		HonkSkinUI;
	public MountUI 			MountUI;
	public SetUpWeapons 	WeaponsSkinsUI;
	public SetUpWeaponUpgrades			WeaponsUpgradesUI;
	
	public Text 			charInfo;
	private Text 			silverCoins;
	
	public GameObject 		SilverCoinsErrorPopup;
	private GameObject 		ConfirmPurchasePopUp;
	
	/// <summary>
	/// The character waiting for purchase confirmation. While it differs from
	/// GlobalInformation.SelectedCharacter, Buy treats the purchase as a character unlock.
	/// </summary>
	int 					selectedCharTemp;
	
	/// <summary>
	/// Set by a row's Buy before the confirm popup opens. Buy, SkinPurchaseSet and EquiptCallback
	/// all act on whichever row set it last.
	/// </summary>
	public CustomizationUI	toCallback;
	
	public List<CharID>		characters;
	
	public GameObject		purchaseSilverLayer;
	
	public GameObject		doYouWantToEquipScreen;
	
	private static MenuLogic _instance;
	 
    public static MenuLogic Instance
    {
        get 
        {                
            // Unity's overloaded bool check also treats a destroyed instance as missing, so the
            // instance is searched for again after a scene change.
            if(!_instance)
            {
                _instance = FindObjectOfType(typeof(MenuLogic)) as MenuLogic;
                if (!_instance)
                    return null;
            }
             
            return _instance;
        }
    }
	
 	public void Awake() {
	
		GameObject optionsUI = GameObject.FindGameObjectWithTag("OptionsUI");

		if(optionsUI != null)
        {
            // Copies the saved options into the toggles before the options panel is hidden.
            optionsUI.transform.FindChild("ToggleSound").GetComponent<Toggle>().isOn = Singleton<GlobalInformation>.instance.TheOptions.sound;
            optionsUI.transform.FindChild("ToggleMusic").GetComponent<Toggle>().isOn = Singleton<GlobalInformation>.instance.TheOptions.music;
            optionsUI.transform.FindChild("ToggleVFX").GetComponent<Toggle>().isOn = Singleton<GlobalInformation>.instance.TheOptions.vfx;
			optionsUI.SetActive(false);
		}	
		
		foreach(GameObject characterUI in GameObject.FindGameObjectsWithTag("CharacterUI")) {
				
			CharID id = characterUI.GetComponent<CharID>();
				
			// Characters not yet purchased are dimmed to 10% opacity. Only alpha changes, so the
			// tint is kept.
			if(!CustomizationManager.instance.GetCharacter(id.myID).isPurchased)  {
				Color alphaChange = characterUI.GetComponent<Image>().color;
				alphaChange.a = 0.1f;
				characterUI.GetComponent<Image>().color = alphaChange;
			}
		}
		
		GameObject charInfoObject = GameObject.FindGameObjectWithTag("CharacterInfoUI");
		if(charInfoObject != null) {
			charInfo = charInfoObject.GetComponent<Text>();
		}
		
		GameObject silverObject = GameObject.FindGameObjectWithTag("SilverCoinsUI");
		if(silverObject != null) {
			silverCoins = silverObject.GetComponent<Text>();
			UpdateSilverText();
		}
		
		SilverCoinsErrorPopup = GameObject.FindGameObjectWithTag("CoinsErrorPopUpUI");
		if(SilverCoinsErrorPopup != null) {
			SilverCoinsErrorPopup.SetActive(false);
			// selectedCharTemp starts equal to the saved selection, so a later Buy defaults to the
			// toCallback route.
			selectedCharTemp = Singleton<GlobalInformation>.instance.SelectedCharacter;
		}
		
		ConfirmPurchasePopUp = GameObject.FindGameObjectWithTag("ConfirmPurchasePopUp");
		if(ConfirmPurchasePopUp  != null) {
			ConfirmPurchasePopUp.SetActive(false);
		}
		
		// Fills the list that SelectCharacter searches and RefreshOnCharChange sets up. It is
		// appended to, not cleared first.
		foreach(GameObject characterUI in GameObject.FindGameObjectsWithTag("CharacterUI")) 
        {
			characters.Add(characterUI.GetComponent<CharID>());
		}
		
	}
	
	public void Quit () {
		Application.Quit();
	}
	
	// returns false if coins were NOT spent
	// returns true if coins WERE spent
	public bool SpendSilverCoins (int coins) {
		
		if(Singleton<GlobalInformation>.instance.SilverCoins >= coins) {
			Singleton<GlobalInformation>.instance.SilverCoins -= coins;
			UpdateSilverText();
			return true;
		}
        else
        {
			return false;
		}
	}
	
	/// <summary>
	/// Only checks the balance; nothing is deducted.
	/// </summary>
	public bool HaveSilverToSpend (int coins) {
		
		if(Singleton<GlobalInformation>.instance.SilverCoins >= coins) 
			return true;
		else 
			return false;
	}

	/// <summary>
	/// Saves only when the index changes and refreshes no UI.
	/// </summary>
	public void SelectCharacterSimple(int character)
	{
            if (Singleton<GlobalInformation>.instance.SelectedCharacter != character)
            {
                Singleton<GlobalInformation>.instance.SelectedCharacter = character;
                Singleton<GlobalInformation>.instance.SaveMyValues();
            }
	}
		
	public void SelectCharacter(int character) 
	{
		// If no character is unlocked yet, the first one picked is granted for free below.
		bool firstTimeVisit = !CustomizationManager.instance.AnyUnlockedCharacter();


        CharID temp = null;
        // When nothing matches, the loop ends with temp holding the last list entry. The myID
        // check after the loop tells that case apart from a real match.
        for (int i = 0; i < characters.Count; ++i)
        {
			temp = characters[i];
			if(character == (int) temp.myID)
            {
				charInfo.text = SmartLocalization.LanguageManager.Instance.GetTextValue(temp.charInfo);
				temp.GetComponent<Button>().Select();
				break;
			}
		}
		
		// Example: entries with ids 0, 1 and 2 and character 5. temp ends as id 2, and 2 != 5, so
		// the call logs and returns with no change.
		if(temp == null || (int) temp.myID != character)
        {
			Debug.Log("The heck did you select?");
			return;
		}
		
		if(firstTimeVisit)
        {
			ProcessFirstCharUnlock (temp.myID);
			selectedCharTemp = character;
			RefreshOnCharChange();
		}
        else 
		if(CustomizationManager.instance.GetCharacter(character).isPurchased)
        {
            // Owned character: the selection is saved only if it changed, then every dependent
            // panel is refreshed.
            if(Singleton<GlobalInformation>.instance.SelectedCharacter != character) 
            {
                Singleton<GlobalInformation>.instance.SelectedCharacter = character;
                Singleton<GlobalInformation>.instance.SaveMyValues();
            }
            Singleton<GlobalInformation>.instance.SelectedCharacter = character;
			selectedCharTemp = character;
			RefreshOnCharChange();
			return;
		}
        else 
		if(HaveSilverToSpend(CustomizationManager.instance.GetCharacter(character).price))
        {
			// Affordable but unowned: the character is held in selectedCharTemp until the confirm
			// popup leads to Buy.
			selectedCharTemp = character;
			LoadConfirmPurchaseToggle();
			return;
		}
        else
        {
			SilverCoinsErrorPopup.SetActive(true);
			return;
		}
	}
	
	public void ProcessFirstCharUnlock (eCharacters id)
    {
		CustomizationManager.instance.GetCharacter(id).Purchase();
        Singleton<GlobalInformation>.instance.SelectedCharacter = (int) id;
        Singleton<GlobalInformation>.instance.SaveMyValues();
	}
	
	public void SkinPurchaseSet() {
		// Uses the row's cost field, so the row's UpdatePriceTotal must have run for the current
		// selection.
		if(HaveSilverToSpend(toCallback.cost))
        {
			LoadConfirmPurchaseToggle();
		} else {
			SilverCoinsErrorPopup.SetActive(true);
		}
	}
	
	public void WeaponUpgradeSet (WeaponUpgradeUI weapUpgr) {

    }

    private float counter = 0.0f;
    private float maxTime = 1.0f;
    /// <summary>
    /// About once a second, updates the silver label when it no longer matches the stored balance,
    /// catching changes such as GrantGold that skip UpdateSilverText.
    /// </summary>
    private void Update()
    {
        counter += Time.deltaTime;
        if (counter > maxTime)
        {
            if (silverCoins != null && silverCoins.text != Singleton<GlobalInformation>.instance.SilverCoins.ToString())
            {
                UpdateSilverText();
            }
            counter = 0.0f;
        }

    }
    public void LoadConfirmPurchaseToggle() 
    {
        ConfirmPurchasePopUp.SetActive(true);
        // The confirm text is filled each time the popup opens, after selectedCharTemp or
        // toCallback has been set.
        Singleton<SetConfirmPurchaseText>.instance.SetText();
    }
	
	/// <summary>
	/// Order: character buttons first, then the mount, honk, weapon skin and weapon upgrade panels,
	/// all reading the saved selected character.
	/// </summary>
	public void RefreshOnCharChange() 
    {
		for (int i = 0; i < characters.Count; ++i)
        {
			characters[i].Setup();
		}
		MountUI.Refresh();
		HonkSkinUI.Refresh();
		WeaponsSkinsUI.Refresh();
		WeaponsUpgradesUI.Refresh();
	}
	
	public void Buy () {
		
		// Coming from character's change
		if(selectedCharTemp != Singleton<GlobalInformation>.instance.SelectedCharacter) {
			Character c = CustomizationManager.instance.GetCharacter(selectedCharTemp);
			ProcessFirstCharUnlock (c.id);
			selectedCharTemp = Singleton<GlobalInformation>.instance.SelectedCharacter;
			
			RefreshOnCharChange();
			
			SpendSilverCoins(c.price);
			Singleton<GlobalInformation>.instance.SaveMyValues();
			
			Singleton<UnityAnalytics>.instance.FreemiumItemPurchase("Character", c.id.ToString());
		}
        else
        {
			// The row does its own spending and marking as purchased. This line then persists the
			// result.
			toCallback.CompletePurchase();
			Singleton<GlobalInformation>.instance.SaveMyValues();
		}
		
		// Called on both routes, so MountUI must be assigned even for honk or character purchases.
		MountUI.cartImageEffects();
        Singleton<MenuSFXController>.instance.PlaySound((int)MenuSFXCall.Purchase);
	}
	
	public int goldRewardForSharing = 50;
	public void GrantGold () {
		Debug.LogWarning ("MenuLogic::GrantGold() - " + goldRewardForSharing);
		Singleton<GlobalInformation>.instance.SilverCoins += goldRewardForSharing;
		Singleton<GlobalInformation>.instance.SaveMyValues();
	}

	public void LoadNextScene()
    {
		if(NextScene != null && NextScene != string.Empty)
        {
			OnScreenConsole.g.Write("MenuLogic: LoadNextScene - " + NextScene);
			Application.LoadLevel(NextScene);
		}
	}
	
	public void LoadScene(string sceneName)
    {
		// Only these two scene names set the mode flag. Any other name loads without changing it.
		switch(sceneName) {
		case "MapSelection":
			SetFlagSinglePlayer();
			break;
		case "MPScene":
			SetFlagMultiPlayer();
			break;
		}
		
		OnScreenConsole.g.Write("MenuLogic: LoadScene - " + sceneName);
		Application.LoadLevel(sceneName);
	}

	public void SetFlagSinglePlayer () {
		StateTracker.g.flag_isMultiplayer = false;
		OnScreenConsole.g.Write("Flag_IsMultiPlayer = "+StateTracker.g.flag_isMultiplayer.ToString());
	}
	
	public void SetFlagMultiPlayer () {
		StateTracker.g.flag_isMultiplayer = true;
		Singleton<GlobalInformation>.instance.SinglePlayer = false;
		Singleton<GlobalInformation>.instance.SaveMyValues();
		OnScreenConsole.g.Write("Flag_IsMultiPlayer = "+StateTracker.g.flag_isMultiplayer.ToString());
	}

    public void SetFlagTutorial()
    {
        StateTracker.g.flag_isTutorial = true;
        OnScreenConsole.g.Write("Flag_IsMultiPlayer = " + StateTracker.g.flag_isMultiplayer.ToString());
    }

    public void EndTutorial()
    {
        StateTracker.g.flag_isTutorial = false;
        OnScreenConsole.g.Write("Flag_IsMultiPlayer = " + StateTracker.g.flag_isMultiplayer.ToString());
    }


	public void SetMusic(bool musicOn)
    {
        Singleton<GlobalInformation>.instance.TheOptions.music = musicOn;
		// Applies the change to the menu music right away, unlike sound and VFX, which are only
		// stored.
		if (musicOn)
        {
            Singleton<BackgroundMusic>.instance.menuMusic.UnPause();
		}
        else
        {
            Singleton<BackgroundMusic>.instance.menuMusic.Pause();
        }
        Singleton<GlobalInformation>.instance.SaveMyValues();

    }
	
	public void SetSound(bool soundOn)
    {
        Singleton<GlobalInformation>.instance.TheOptions.sound = soundOn;
        Singleton<GlobalInformation>.instance.SaveMyValues();
    }
	
	public void SetVFX(bool vfxOn)
    {
        Singleton<GlobalInformation>.instance.TheOptions.vfx = vfxOn;
        Singleton<GlobalInformation>.instance.SaveMyValues();
    }
	
	public void PurchaseSilver() {
		purchaseSilverLayer.SetActive(true);
	}

	public void PurchaseSilverOff() {
		purchaseSilverLayer.SetActive(false);
	}
	
	#region Gold
	public void UpdateSilverText ()
    {
        // Needs silverCoins, which Awake sets only when a SilverCoinsUI-tagged object exists.
        silverCoins.text = Singleton<GlobalInformation>.instance.SilverCoins.ToString();
	}
	#endregion
	
	#region Achievments
	public void ShowAchievments ()
    {
        PlatformManager.instance.ShowAchievUI();
	}
	#endregion
	#region EquiptRelated
	public void EquiptCallback()
    {
		// Equips the row that last registered through Buy, used by the equip prompt that
		// CompletePurchase shows.
		toCallback.Use ();
	}
	#endregion
}
