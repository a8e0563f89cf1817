/*
 * Runs a race scene. On the first Update it spawns the player's character and, outside Time
 * Attack, nRacers AI racers, sets the lap count by game mode and places everyone in lanes on the
 * startup track. Each later Update calls Step, which adds to raceTime, hands each racer its queued
 * input events once their frame arrives, and advances the frame counter. UI input reaches
 * ThePlayer through AddEvent or the Player* methods. Every half second OrderPositions ranks racers
 * by lap-adjusted spline distance and pushes rank and progress to GUILogic.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameLogic : MonoBehaviour {

	public int nRacers = 10;
	public bool racersInLine = true;
	public float distanceBetweenRacers = 5;
	public int nLanes = 3;
	public int nLaps = 1;
	[HideInInspector]
	public bool tutorialMode = false;
	public PlayerLogic ThePlayer;
	public GameObject powerupsContainer;
	public GameObject targetLockingSystem;

	public List<GameObject> characters = new List<GameObject>();
	public List<PlayerLogic> racers = new List<PlayerLogic>();
	public Track startupTrack;
	public float maximumSpeedAllowed = 50;
	public bool debug = false;

	protected bool pause = false;
    /// <summary>
    /// Count of Step calls. AddEvent schedules each event two counts ahead of it.
    /// </summary>
    private long updateFrame = 0;
    /// <summary>
    /// Handled events stay in the list, marked done. Step relies on them being appended in rising
    /// frame order.
    /// </summary>
    protected List<GameEvent> events = new List<GameEvent>();

	private bool isInit = false;
    public GameObject sceneParticles;
    public Sprite noPowerupImage;

	public bool raceFinished = false;
	public float raceTime;

	public int charsThatEndedRace = 0;

    private static GameLogic _instance;

	public enum PlayerAction
	{
		ACTION_NONE = 0,
		ACTION_MOVE_LEFT = 1,
		ACTION_MOVE_RIGHT = 2,
		ACTION_MOVE_GEAR_DOWN = 3,
		ACTION_MOVE_GEAR_UP = 4,
		ACTION_MOVE_JUMP = 5,
        ACTION_MOVE_GEAR_RESET = 6,
	}

	[System.Serializable]
	public class GameEvent
	{
		public long frame;
		public PlayerAction action;
		/// <summary>
		/// Matched against PlayerLogic.myRacerId. AddEvent casts the int id to byte, so an id of
		/// 256 becomes 0.
		/// </summary>
		public byte racerId;
		public bool done;
	}

	//dictates if player have used one powerup and cant use more
	public bool powerUpUsed = false;
    #region LISTAS
    /// <summary>
    /// Scratch bins, cleared and refilled for each AI racer in CharacterAISetup to group one
    /// powerup container by type.
    /// </summary>
    private List<PowerUp> rockets = new List<PowerUp>();
    private List<PowerUp> mines = new List<PowerUp>();
    private List<PowerUp> luckyCharms = new List<PowerUp>();
    private List<PowerUp> boost = new List<PowerUp>();
    private List<PowerUp> special = new List<PowerUp>();
    #endregion

	public bool IsPaused()
	{
		return pause;
	}
	
	public void PauseToggle()
	{
		pause = !pause;
		
		// FindObjectsOfType returns only active objects, so inactive ones get no message.
		// Receivers are optional.
		Object[] objs = FindObjectsOfType(typeof(GameObject));
		foreach(GameObject obj in objs)
		{
			obj.SendMessage(pause ? "OnPauseGame" : "OnResumeGame", SendMessageOptions.DontRequireReceiver);
		}
		
		// With timeScale 0, Time.deltaTime is 0, so raceTime in Step stops too.
		Time.timeScale = pause ? 0.0f : 1.0f;
	}
	
	/// <summary>
	/// Finds the scene's GameLogic on first use and caches it. Returns null when the scene has
	/// none.
	/// </summary>
	public static GameLogic Instance
	{
		get
		{
			if(!_instance)
			{
				_instance = FindObjectOfType(typeof(GameLogic)) as GameLogic;
				
				if (!_instance)
				{
					return null;
				}
			}
			
			return _instance;
		}
	}
	
	public void AddEvent(int _id, PlayerAction _action)
	{
		GameEvent newEvent = new GameEvent();
		newEvent.racerId = (byte)_id;
		newEvent.action = _action;
		// Step compares before incrementing. With updateFrame at 10, frame is 12: the Steps at 10
		// and 11 skip the event, and the Step at 12 handles it.
		newEvent.frame = updateFrame + 2;
		newEvent.done = false;
		
		events.Add(newEvent);
	}

	public void PlayerUsePowerup(int pos)
    {
        ThePlayer.UsePowerup(pos);
        // Set true only when the slot is empty after use. A slot that still holds an item leaves
        // the flag false.
        powerUpUsed = ThePlayer.PowerUpEquipped[pos] == null;
    }

	public void PlayerGearDown()
	{
		ThePlayer.GearDown();
	}

	public void PlayerGearUp()
	{
        // Gear-up requests are dropped while InputManager.instance.dPausedState is set.
        if (!InputManager.instance.dPausedState)
        {
            ThePlayer.GearUp();
        }
	}

    public void PlayerResetGear() 
    {
        ThePlayer.ResetGear();
    }

	public bool playerhonking = false;
	public void PlayerHonk()
	{
		playerhonking = true;
		ThePlayer.Honk();
	}
	
	public void PlayerStopHonk()
	{
		playerhonking = false;
		ThePlayer.StopHonk();
	}

	public void Awake()
	{
		GameObject go = GameObject.FindGameObjectWithTag("MainTrack");
		if (go != null)
        {   
			startupTrack = go.GetComponent<Track>();
		}
		else
		{
			Debug.LogError("can't find track in level");			
		}
		
		Screen.sleepTimeout = 0;
	}
	
	private void Init()
	{		
		// Set first so Init runs once. From the next frame on, Update calls Step instead.
		isInit = true;
		
		//call all the stuff that needs to be initialized here
		
		//Create the characters here
        if (Singleton<GlobalInformation>.instance.SinglePlayer)
            InstantiateMyChars();

        // Starts the ranking loop. OrderPositions reschedules itself every 0.5 s from then on.
        Invoke("OrderPositions", 0.5f);
	}

	private void InstantiateMyChars()
	{      
            // The player's prefab is picked by the saved character index. It is then removed from
            // characters so AI spawns pick among the rest.
            GameObject go = Instantiate(characters[Singleton<GlobalInformation>.instance.SelectedCharacter]) as GameObject;

            PlayerLogic charLogic = go.GetComponent<PlayerLogic>();
            charLogic.animationController.characterAnimator = go.GetComponentInChildren<Animator>();
            charLogic.myCharId = Singleton<GlobalInformation>.instance.SelectedCharacter;
            racers.Add(charLogic);
            // The index in racers is the racer's id for input events and GUI position updates.
            charLogic.myRacerId = racers.FindIndex(p => p == charLogic);

            CharacterPlayerSetup(charLogic);

            characters.RemoveAt(Singleton<GlobalInformation>.instance.SelectedCharacter);

        // Time Attack runs the player alone.
        if (Singleton<GlobalInformation>.instance.SelectedGameMode != GameMode.TimeAttack)
        {
            for (int i = 0; i < nRacers; i++)
            	SpawnCharacter(i);
        }
        if (Singleton<GlobalInformation>.instance.SelectedGameMode == GameMode.Elimination)
        {
            // With 11 racers, 11 / 2 - 1 = 4, which the UI shows as 5 laps because UpdateLapUI
            // adds one.
            nLaps = (racers.Count / 2) - 1;
        }
        if (Singleton<GlobalInformation>.instance.SelectedGameMode == GameMode.TimeAttack)
        {
            // A single lap, shown as lap 1 of 1.
            nLaps = 0;
        }


            UpdateLapUI();
            PositionPlayersToStartRace();
        
	}

	private void SpawnCharacter(int i)
	{
		// The int overload of Random.Range excludes the upper bound. The list is not shortened per
		// spawn, so AI racers can repeat a prefab.
		int rIdChar = UnityEngine.Random.Range(0, characters.Count);
		GameObject go = Instantiate(characters[rIdChar]) as GameObject;
        
		PlayerLogic charLogic = go.GetComponent<PlayerLogic>();
		racers.Add(charLogic);
        charLogic.myRacerId= racers.FindIndex(p => p == charLogic);
        charLogic.animationController.characterAnimator = go.GetComponentInChildren<Animator>();
		charLogic.animationController.kartAnimator = charLogic.mountCharacter.mesh.GetComponentInChildren<Animator>();
		charLogic.myCharId = rIdChar;
		
		CharacterAISetup(charLogic);
	}

	private void CharacterPlayerSetup(PlayerLogic pl)
	{
		ThePlayer = pl;
		
        Singleton<SkateCamera>.instance.target = pl.transform;
        Singleton<SkateCamera>.instance.targetPlayer = pl;

		pl.TakeControl();
		pl.Customize();

		if (targetLockingSystem != null)
		{
			GameObject newSystem = Instantiate(targetLockingSystem) as GameObject;
			
			newSystem.transform.parent = ThePlayer.transform;			
			// Parenting keeps the world pose, so the prefab's local position, rotation and scale
			// are copied afterward to place the system relative to the player.
			newSystem.transform.localPosition = targetLockingSystem.transform.localPosition;
            newSystem.transform.localRotation = targetLockingSystem.transform.localRotation;
			newSystem.transform.localScale = targetLockingSystem.transform.localScale;

            TargetLock targLock = newSystem.GetComponent<TargetLock>();
            // The system starts deactivated, and the player keeps it in TargetLockingSystem.
            targLock.Deactivate();
			
			ThePlayer.TargetLockingSystem = targLock;
		}

		if (powerupsContainer != null)
		{
			GameObject newContainer = Instantiate(powerupsContainer) as GameObject;
			
			newContainer.transform.parent = ThePlayer.transform;
			
                foreach (PowerUp powerUp in newContainer.GetComponentsInChildren<PowerUp>())
                {
                    // Looks up the selected character's equipped item for this powerup's type.
                    // Only a powerup whose Title equals the equipped value goes to the player.
                    var elem = Singleton<CustomizationManager>.instance.GetCharacter(Singleton<GlobalInformation>.instance.SelectedCharacter).GetEquiptWeapon(powerUp.TypeOfPowerup);

                    if (elem != null && elem.value == powerUp.Title)
                    {
                        ThePlayer.PowerUpList.Add(powerUp);
                        // While the lucky-charm bonus end date is still after now, the same charm
                        // is added a second time. A default DateTime never passes this test.
                        if (elem.key == PowerUpType.LuckyCharm && Singleton<GlobalInformation>.instance.luckyCharmBonusEndDate.CompareTo(System.DateTime.Now) > 0)
                        {
                            ThePlayer.PowerUpList.Add(powerUp);
                        }
                    }
                }

			ThePlayer.SetUpPowerUps();
		}
	}

	private void CharacterAISetup(PlayerLogic pl)
	{
		pl.ReleaseControl();

		// Bots get the current campaign node's botmaxspeed, or 30 when that node is not found.
		if(Singleton<GlobalInformation>.instance.campainMap.GetArea(Singleton<GlobalInformation>.instance.campainAreaId).GetNode(Singleton<GlobalInformation>.instance.campainNodeId) != null)
			pl.mountCharacter.BaseStats.maxSpeed = Singleton<GlobalInformation>.instance.campainMap.GetArea(Singleton<GlobalInformation>.instance.campainAreaId).GetNode(Singleton<GlobalInformation>.instance.campainNodeId).botmaxspeed;
        else
            pl.mountCharacter.BaseStats.maxSpeed = 30;

		if (powerupsContainer != null)
		{
			GameObject newContainer = Instantiate(powerupsContainer) as GameObject;
			
			newContainer.transform.parent = pl.transform;

            rockets.Clear();
            mines.Clear();
            luckyCharms.Clear();
            boost.Clear();
            special.Clear();

			// Powerups of any other type fall through the switch and are ignored.
			foreach (PowerUp powerUp in newContainer.GetComponentsInChildren<PowerUp>())
			{
                switch (powerUp.typeOfPowerup) 
                {
                    case PowerUpType.Rocket:
                        rockets.Add(powerUp);
                        break;
                    case PowerUpType.TacticalMine:
                        mines.Add(powerUp);
                        break;
                    case PowerUpType.LuckyCharm:
                        luckyCharms.Add(powerUp);
                        break;
                    case PowerUpType.Boost:
                        boost.Add(powerUp);
                        break;
                    case PowerUpType.Special:
                        special.Add(powerUp);
                        break;
                }
			}
            // Picks one random entry of each of the five types. Every bin needs at least one
            // entry, because an empty one puts the index out of range.
            pl.PowerUpList.Add(rockets[Random.Range(0, rockets.Count)]);
            pl.PowerUpList.Add(mines[Random.Range(0, mines.Count)]);
            pl.PowerUpList.Add(luckyCharms[Random.Range(0, luckyCharms.Count)]);
            pl.PowerUpList.Add(boost[Random.Range(0, boost.Count)]);
            pl.PowerUpList.Add(special[Random.Range(0, special.Count)]);

			pl.SetUpPowerUps();
		}
	}
	
	public void PositionPlayersToStartRace()
	{
		
		// Lanes still free in the current row.
		List<int> randomList = new List<int>();
		
		for (int i = 0; i < nLanes ; i++)
		{
			randomList.Add(i);
		}

        // A posID of 0 or more fixes the player's lane, and -1 picks one at random. The player
        // always starts at spline position 0.
        if (Singleton<GlobalInformation>.instance.posID >= 0)
        {
            PositionPlayerInTrack(this.ThePlayer, Singleton<GlobalInformation>.instance.posID, 0f);
            randomList.Remove(Singleton<GlobalInformation>.instance.posID);
        }
        else
        {
            int rFirst = randomList[Random.Range(0, randomList.Count)];
            PositionPlayerInTrack(this.ThePlayer, rFirst, 0f);
            randomList.Remove(rFirst);
        }
		// AI racers start one gap ahead of the player's position 0.
		float distancePos = distanceBetweenRacers;
		
		foreach (PlayerLogic pl in racers)
		{
			if (pl == ThePlayer)
				continue;
			int r = randomList[Random.Range(0, randomList.Count)];
            // In tutorial mode this AI racer is not placed. The player is set to lane 1 at
            // position 0 instead.
            if (tutorialMode)
            {
                PositionPlayerInTrack(ThePlayer, 1, 0f);
            }
            else
            {
                PositionPlayerInTrack(pl, r, distancePos);
            }
			randomList.Remove(r);

			// When the row is full, the lanes are refilled without the player's fixed lane. With
			// racersInLine the gap grows by nLanes steps: with 3 lanes, no fixed lane and a gap of
			// 5, rows sit at 5, 20 and 35.
			if (randomList.Count == 0)
			{
                for (int i = 0; i < nLanes; i++)
                {
                    if (i != Singleton<GlobalInformation>.instance.posID)
                        randomList.Add(i);
                    if(racersInLine)
                        distancePos += distanceBetweenRacers;
                }
			}

            // Otherwise each AI racer sits one gap further than the previous one: 5, 10, 15.
            if (!racersInLine)
                distancePos += distanceBetweenRacers;
		}
	}

	public void PositionPlayerInTrack(PlayerLogic charToPlace, int track, float splinePos)
	{
		// Only lanes 0, 1 and 2 are handled. Any other value leaves the racer's spline unchanged.
		switch (track)
		{
		case 0:
			charToPlace.characterLogic.MySpline = startupTrack.mainTrackLeft;
            charToPlace.characterLogic.MySplinePos = splinePos;
			break;
		case 1:
			charToPlace.characterLogic.MySpline = startupTrack.mainTrackCenter;
            charToPlace.characterLogic.MySplinePos = splinePos;
			break;
		case 2:
			charToPlace.characterLogic.MySpline = startupTrack.mainTrackRight;
            charToPlace.characterLogic.MySplinePos = splinePos;
			break;
		}
	}

	//Start is called before the first frame update
    void Start()
    {
        powerUpUsed = false;
    }

    private void Step(float dt)
    {	
		// Race time counts only while unpaused and before raceFinished is set.
		if (!Instance.IsPaused() && !raceFinished)
		{
			raceTime += dt;
		}
		
		//Process events

		for (int i = 0; i < racers.Count; i++)
		{
			// Events of a disabled racer are left pending, not marked done.
			if (racers[i].enabled) 
			{
				for (int j = 0; j < events.Count; j++)
				{
					if (!events[j].done && events[j].racerId == racers[i].myRacerId)
					{
						if (events[j].frame <= updateFrame)
						{
							racers[i].HandleInput(events[j]);
							events[j].done = true;
						}
						else
						{
							// Events arrive in rising frame order, so the first not-yet-due event
							// for this racer ends its scan for this Step.
							break;
						}
					}
				}
			}
		}
		
		// Incremented after processing, so an event runs once the count has reached its frame.
		updateFrame++;
	}

    /// <summary>
    /// Working data for OrderPositions: each racer paired with its total distance.
    /// </summary>
    List<KeyValuePair<PlayerLogic, float>> myList = new List<KeyValuePair<PlayerLogic, float>>();
    float positionInSpline;
	public List<PlayerLogic> playersInPosition = new List<PlayerLogic>();
	private void OrderPositions()
	{
        myList.Clear();
		playersInPosition.Clear();

            for (int i = 0; i < racers.Count; i++)
            {
                if (racers[i] != null)
                {
                    positionInSpline = racers[i].characterLogic.MySplinePos;
                    // One center-lane length is added per CurrentLap. With length 1000, lap 1 and
                    // position 250, the total is 1250.
                    positionInSpline += startupTrack.mainTrackCenter.Length * racers[i].CurrentLap;
                    myList.Add(new KeyValuePair<PlayerLogic, float>(racers[i], positionInSpline));
					// Normalised by the full race of nLaps + 1 laps: 1250 / (1000 × 2) = 0.625
					// when nLaps is 1.
					GUILogic.Instance.UpdatePlayerPos(racers[i].myRacerId, (positionInSpline / ((startupTrack.mainTrackCenter.Length) * (nLaps + 1))));
                }
            }

            myList.Sort(delegate(KeyValuePair<PlayerLogic, float> firstPair,
                                     KeyValuePair<PlayerLogic, float> nextPair)
            {
                // The reversed comparison sorts distances in descending order, so index 0 is the
                // leader.
                return nextPair.Value.CompareTo(firstPair.Value);
            }
            );

			for (int j = 0; j < myList.Count; j++)
			{
				playersInPosition.Add(myList[j].Key);				
				if (myList[j].Key == ThePlayer)
				{
                    // Stored zero-based. The on-screen place adds one.
                    Singleton<GlobalInformation>.instance.LastRacePosition = j;
					GUILogic.Instance.UpdatePositionText((j+1));
				}
			}

            // The method reschedules itself, so ranking repeats every 0.5 s.
            Invoke("OrderPositions", 0.5f);
	}

	public int GetPosition(PlayerLogic player)
	{
		// Returns the zero-based rank from the latest OrderPositions pass, or -1 if the racer is
		// not in it.
		int pos = -1;
		for (int i = 0; i < playersInPosition.Count; i++)
		{
			if (playersInPosition[i] == player)
			{
				pos = i;
			}
		}
		return pos;
	}

	// Update is called once per frame
	private void Update()
	{
        // The first Update builds the race, and Step starts on the next one.
        if (!isInit)
        {
            Init();
        }
        else
        {
            Step(Time.deltaTime);
        }
	}

    public void CharEndedRace(PlayerLogic character)
	{		
		// Every finisher is counted, but only the player's finish ends the game.
		charsThatEndedRace++;
		
        if (character == ThePlayer)
        {
            Singleton<EndOfGameManager>.instance.EndOfGame();
        }
	}

    public void UpdateSilverCoinUI()
    {
        GUILogic.Instance.UpdateSilverCoin(this.ThePlayer.SilverCoins);
    }

    public void UpdateLapUI()
    {
        // Both numbers are one-based, and the race has nLaps + 1 laps in total.
        GUILogic.Instance.UpdateLap(ThePlayer.CurrentLap + 1, nLaps + 1);
    }

    public void ClearPowerup(int pos)
    {
        // pos indexes GUILogic's use buttons. The slot shows noPowerupImage and is disabled.
        GUILogic.Instance.UseButtons[pos].image.sprite = noPowerupImage;
        GUILogic.Instance.UseButtons[pos].interactable = false;
    }

    public void ToggleParticles() 
    {
        // Does nothing while the vfx option is off.
        if (sceneParticles != null && Singleton<GlobalInformation>.instance.TheOptions.vfx)
            sceneParticles.SetActive(!sceneParticles.activeSelf);
    }
}
