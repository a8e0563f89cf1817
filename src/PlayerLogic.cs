/*
 * Drives one racer in a lane-based kart race, for both the human player and AI racers, in
 * single-player and in networked play. Input gestures become game events. Powerup pickups pass
 * through slot arrays that every client updates by remote call. Laps, elimination, honking and
 * network state sync also run through here. Actions follow one pattern: a public method checks
 * that this client owns the racer, makes any random choice once, then calls a matching Logic
 * method locally in single-player or broadcasts it to all clients via the server. Shared flags
 * such as matchEnded and the PowerUpEquipped slots gate most of these paths.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PlayerLogic : PlayerBase
{

	public TargetLock myTargetLocking;
    public PowerUp[] PowerUpEquipped;
    public List<PowerUp> PowerUpList = new List<PowerUp>();
    /// <summary>
    /// Mirrors LeaveLane for human racers only; while true, Update steps the target lock each frame
    /// and plays the homing warning sound.
    /// </summary>
    public bool mustDodge = false;
    private bool endGame = false;

    public bool EndedRace
    {
        get{return endGame;}
    }

    /// <summary>
    /// Silver coins added each time UsePowerupLogic actually fires a powerup.
    /// </summary>
    public int nCoinsForUsingPickup = 0;
    public int nCoinsForHittingProjectileOrTrap = 0;
    public int nCoinsForPickup = 0;

    /// <summary>
    /// Only grows, through AddSilverCoins, which also refreshes the coin UI.
    /// </summary>
    private int silverCoinsGathered = 0;

    public int SilverCoins
    {
        get
        {
            return silverCoinsGathered;
        }
    }

    [HideInInspector]
    public int myCharId;
    /// <summary>
    /// Racer id attached to every event HandleGesture queues in GameLogic.
    /// </summary>
    public int myRacerId;

    private bool leaveLane;

    public void MustLeaveLane()
    {
        LeaveLane = true;
    }

    public bool LeaveLane
    {
        get
        {
            return leaveLane;
        }
        // Human racers mirror the flag into mustDodge and switch the target lock on or off; AI
        // racers only store the flag. HitSomething clears it, which also stops the dodge warning.
        set
        {
            leaveLane = value;
            if (!isAi)
            {
                mustDodge = value;
                if (targetLock != null)
                {
                    if (value)
                    {
                        targetLock.Activate();
                    }
                    else
                    {
                        targetLock.Deactivate();
                    }
                }
            }
        }
    }

    public int playerId;
    public bool isAi;
    /// <summary>
    /// Incremented by LapFinished and overwritten by DeserializeState on remote copies.
    /// </summary>
    private int lap = 0;

    /// <summary>
    /// Once true, UsePowerup, EquipPowerup and GetInput return early, and LapFinished skips its
    /// lap-limit check.
    /// </summary>
    private bool matchEnded;

    public int CurrentLap
    {
        get{
            return lap;
        }
        set{
            lap = value;
        }
    }

    private TargetLock targetLock;

    public TargetLock TargetLockingSystem
    {
        get
        {
            return targetLock;
        }
        set
        {
            targetLock = value;
        }
    }

	public bool honking;
    /// <summary>
    /// In multiplayer only the owning client may start a honk. The honking flag stops repeated
    /// calls from restarting the looped sound until StopHonk clears it.
    /// </summary>
    public void Honk()
    {
        if (!Singleton<GlobalInformation>.instance.SinglePlayer && !photonView.isMine)
        {
            return;
        }
        if (honking)
        {
            return;
        }
        honking = true;

        // The RPC goes to all clients via the server, so the sender also runs HonkLogic and hears
        // the same loop.
        if (Singleton<GlobalInformation>.instance.SinglePlayer)
            HonkLogic();
        else
            photonView.RPC("HonkLogic", PhotonTargets.AllViaServer);
    }

    [PunRPC]
    public void HonkLogic()
    {
        soundController.LoopOver(Sounds.Honk);
    }

    /// <summary>
    /// Clears the flag without checking it, so a stop is broadcast even when no honk is playing.
    /// </summary>
    public void StopHonk()
    {
        if (!Singleton<GlobalInformation>.instance.SinglePlayer && !photonView.isMine)
        {
            return;
        }

        honking = false;
        if (Singleton<GlobalInformation>.instance.SinglePlayer)
            StopHonkLogic();
        else
            photonView.RPC("StopHonkLogic", PhotonTargets.AllViaServer);
    }

    [PunRPC]
    public void StopHonkLogic()
    {
        soundController.StopSecondarySound();
    }

    public bool MatchHasEnded()
    {
        return matchEnded;
    }

    public Track CurrentTrack()
    {
        return characterLogic.MyTrack;
    }

    public float MovSpeed()
    {
        return characterLogic.MySpeed;
    }

    public float MaxSpeedPoss()
    {
        return characterLogic.MaximumSpeedPossible;
    }

    public float MaxSpeedActual()
    {        
        return mountCharacter.BaseStats.maxSpeed;
    }

    /// <summary>
    /// Slows the kart, plays the end-of-race sound and destroys this racer's GameObject two seconds
    /// later through EliminationComplete.
    /// </summary>
    public void EliminationEndGame()
    {
        characterLogic.SlowDown();
        soundController.PlaySound(Sounds.EndRace, false, true);
        Invoke("EliminationComplete", 2.0f);
    }


    public void EliminationComplete()
    {
        GameObject.Destroy(this.gameObject);
    }
    /**
    * A lap is a complete circuit of the race track, traveling on the main track and through the pickup boxes.
	*/
	public void LapFinished()
    {
        // Rebases the spline position before any lap bookkeeping, so the next lap starts from the
        // overshoot rather than from past the spline end.
        TransitionLap();
        if (Singleton<GlobalInformation>.instance.SelectedGameMode == GameMode.Elimination)
        {
            OnScreenConsole.g.Write("PlayerLogic::LapFinished - GlobalInformation.instance.SelectedGameMode == GameMode.Elimination");
            // Elimination is checked only when the racer finishing the lap sits at index 0 of
            // racers. The two last slots of playersInPosition are then removed. This needs at
            // least two racers, since positions - 1 is used as an index.
            if (GameLogic.Instance.racers.FindIndex(p => p == this) == 0)
            {
                OnScreenConsole.g.Write("PlayerLogic::LapFinished - GameLogic.Instance.racers.FindIndex (p => p == this) == 0");
                //Ultimo en el racers, el menos rapido
                int positions = (GameLogic.Instance.racers.Count - 1);
                // If the local player is one of the bottom two, EndMatch is called on this racer;
                // otherwise both bottom racers run the delayed elimination sequence.
                if (GameLogic.Instance.playersInPosition[positions] == GameLogic.Instance.ThePlayer || GameLogic.Instance.playersInPosition[positions - 1] == GameLogic.Instance.ThePlayer)
                {
                    OnScreenConsole.g.Write("PlayerLogic::LapFinished - GameLogic.Instance.playersInPosition [positions] == GameLogic.Instance.ThePlayer || GameLogic.Instance.playersInPosition [positions - 1] == GameLogic.Instance.ThePlayer");
                    EndMatch();                    
                }
                else
                {
                    OnScreenConsole.g.Write("PlayerLogic::LapFinished - !!!GlobalInformation.instance.SelectedGameMode == GameMode.Elimination");
                    GameLogic.Instance.playersInPosition[positions].EliminationEndGame();
                    GameLogic.Instance.playersInPosition[positions-1].EliminationEndGame();
                }
                // In both branches, the two bottom racers are flagged as ended and dropped from
                // racers, so they are not picked again on the next lap.
                GameLogic.Instance.playersInPosition[positions].matchEnded = true;
                GameLogic.Instance.playersInPosition[positions - 1].matchEnded = true;
                GameLogic.Instance.racers.Remove(GameLogic.Instance.playersInPosition[positions]);
                GameLogic.Instance.racers.Remove(GameLogic.Instance.playersInPosition[positions - 1]);
            }
        }

        // Tutorial mode never counts laps and never ends the match through lap count.
        if (GameLogic.Instance.tutorialMode)
        {
            return;
        }

        if (StateTracker.g.flag_isMultiplayer)
        {
            OnScreenConsole.g.Write("Finished a multiplayer lap");
        }

        lap++;

        GameLogic.Instance.UpdateLapUI();

        // With nLaps set to 3, the match ends on the call that moves lap from 3 to 4. Racers
        // already ended, for example by elimination, are not ended twice.
        if (lap > GameLogic.Instance.nLaps && !matchEnded)
        {
            OnScreenConsole.g.Write("PlayerLogic::LapFinished - lap > GameLogic.Instance.nLaps && !matchEnded");
            EndMatch();
        }

    }

    public void HitSomething()
    {
        LeaveLane = false;
    }

    public void GetDrunk()
    {
        // The duration defaults to the PowerUpDrunk child component and is replaced by the first
        // list entry whose exact runtime type is PowerUpDrunk.
        float duration = GetComponentInChildren<PowerUpDrunk>().Duration;
        for (int i = 0; i < PowerUpList.Count; i++)
        {
            if (PowerUpList[i].GetType() == typeof(PowerUpDrunk))
            {
                duration = PowerUpList[i].Duration;
                break;
            }
        }

        // The local player gets the camera effect and AI racers get the AI effect. Remote human
        // racers get neither here.
        if (this == GameLogic.Instance.ThePlayer)
        {
            //tell the camera to mimic our current behavior.
            Singleton<SkateCamera>.instance.DrunkVisionOn(duration);
        }
        else
        {
            if (isAi)
            {
                kartAI.GetStupid(duration);
            }
        }

        
    }

    public void GetBoostSabotaged(float duration)
    {
        characterLogic.GetBoostSabotaged(duration);
    }
   
    public void AddSilverCoins(int coinsToAdd)
    {
        silverCoinsGathered += coinsToAdd;
        GameLogic.Instance.UpdateSilverCoinUI();
    }

    /// <summary>
    /// Runs only on the owning client and only for a filled slot while the kart is not in slow
    /// mode.
    /// </summary>
    public void UsePowerup(int pos)
	{
        if(matchEnded)
        {
            return;
        }

        if (!Singleton<GlobalInformation>.instance.SinglePlayer)
        {
            if (!photonView.isMine)
                return;
        }

        if (PowerUpEquipped[pos] == null || characterLogic.slowMode)
        {
            return;
        }

        // Random.Range with floats includes both ends, giving a roll from 0 to 1.
        float randomNum = UnityEngine.Random.Range(0f, 1f);
        // Converts a weapon effectiveness percentage into a keep chance: 125 gives 0.25, so a
        // tactical mine stays equipped on about a quarter of uses; 100 gives 0, so it is never
        // kept.
        float tacticalMineUpgradeBonus = (Singleton<CustomizationManager>.instance.GetCharacter(myCharId).GetWeaponUpgrade(PowerUpType.TacticalMine).GetWeaponEffectiveness() - 100f) / 100f;
        bool success = false;

        if (PowerUpEquipped[pos].typeOfPowerup == PowerUpType.TacticalMine && randomNum < tacticalMineUpgradeBonus)
        {
            success = true;
        }

        // The roll happens once on the owner and its result travels with the RPC, so every client
        // agrees on whether the mine is kept.
        if (Singleton<GlobalInformation>.instance.SinglePlayer)
            UsePowerupLogic(pos, success);
        else
            photonView.RPC("UsePowerupLogic", PhotonTargets.AllViaServer, pos, success);

    }

    [PunRPC]
    void UsePowerupLogic(int pos, bool keep)
    {
        // Guards against a slot index sent over the network that falls outside this client's slot
        // array.
        if (PowerUpEquipped == null || pos < 0 || pos >= PowerUpEquipped.Length)
        {
            return;
        }

        if (PowerUpEquipped[pos] == null)
        {
            return;
        }


        PowerUp powerup = PowerUpEquipped[pos];

        //as the Tutorial has 2 points of view (and we are close to a new release) let's just AVOID further execution in tutorial mode:
        if (GameLogic.Instance.tutorialMode && playerId != Singleton<GlobalInformation>.instance.SelectedCharacter)
        {
            return;
        }

        // For the selected character, the slot is cleared through UnloadPowerup, which also clears
        // the GUI slot, unless a tactical mine was kept. Other racers only null the slot.
        if (playerId == Singleton<GlobalInformation>.instance.SelectedCharacter)
        {
            Singleton<AchievmentManager>.instance.AddAchievment(AchievmentType.Use, powerup.typeOfPowerup);

            if(powerup.TypeOfPowerup != PowerUpType.TacticalMine || !keep)
                UnloadPowerup(pos);
        }
        else
        {
            PowerUpEquipped[pos] = null;
        }

        // The slot is cleared before Use runs, so Use sees the powerup already removed from its
        // slot.
        powerup.Use(this);

        AddSilverCoins(nCoinsForUsingPickup);

        soundController.PlaySound(Sounds.UseWeapon, false, true);
    }

	/// <summary>
	/// Empties one slot and, for the local player, clears the matching GUI weapon slot.
	/// </summary>
	private void UnloadPowerup(int pos)
	{
		PowerUpEquipped [pos] = null;

		//Clear Weapon Slot
		if (this == GameLogic.Instance.ThePlayer) {
			GameLogic.Instance.ClearPowerup (pos);
		}
	}

	/// <summary>
	/// Counts TIME collectables picked up; each one is pushed to the GUI.
	/// </summary>
	public int collectedCheckpoints;

	public void Collect(Collectable pickup)
    {
        switch(pickup.collectableKind)
        {
            case Collectable.CollectableKind.COIN:
                break;

            // The powerup is not granted here: TurnOffCollectedBoxParticles equips it 0.6 seconds
            // later, when the particles switch off.
            case Collectable.CollectableKind.PICKUP:
                particleController.SetActiveParticle("onCollectingParticle", true);
                Invoke("TurnOffCollectedBoxParticles", 0.6f);
                soundController.PlaySound(Sounds.BoxHit, false, true);
                break;

            case Collectable.CollectableKind.BOMB:
                soundController.PlaySound(Sounds.BoxHit, false, true);
                // BOMB collectables must be BombPickup instances for the cast to yield the prefab.
                EquipTimedBomb((pickup as BombPickup).bombPrefab);
                break;    

            case Collectable.CollectableKind.TIME:
                collectedCheckpoints++;
                GUILogic.Instance.UpdateCheckpoints(collectedCheckpoints);
                break;
        }
    }

    private void TurnOffCollectedBoxParticles()
    {
        particleController.SetActiveParticle("onCollectingParticle", false);
        EquipPowerup();
    }

    /// <summary>
    /// Last bomb attached by EquipTimedBomb.
    /// </summary>
    public TimeBomb bombOnMe;

    public  TimeBomb EquipTimedBomb (GameObject prefab)
    {
        GameObject instance;
        // Network instantiation goes by prefab name, so in multiplayer the prefab must be loadable
        // by that name through Photon. The spawn uses the prefab's local position and no rotation,
        // and mounting then attaches it to this racer's mount.
        if (Singleton<GlobalInformation>.instance.SinglePlayer)
            instance = (GameObject)GameObject.Instantiate(prefab);
        else
            instance = PhotonNetwork.Instantiate(prefab.name, prefab.transform.localPosition, Quaternion.identity, 0);

        TimeBomb bomb = instance.GetComponent<TimeBomb>();

        bomb.Mount(mountCharacter);
        bombOnMe = bomb;

        return bomb;
    }

    /// <summary>
    /// Picks the powerup title once on the owning client and broadcasts it, so every client equips
    /// the same item.
    /// </summary>
    private void EquipPowerup()
	{
        if (matchEnded)
        {
            return;
        }

        if (!Singleton<GlobalInformation>.instance.SinglePlayer)
        {
            if (!photonView.isMine)
                return;
        }
		string title = GetRandomPower ();

        if (Singleton<GlobalInformation>.instance.SinglePlayer)
            EquipPowerupLogic(title);
        else
            photonView.RPC("EquipPowerupLogic", PhotonTargets.AllViaServer, title);
    }

    [PunRPC]
    void EquipPowerupLogic(string title)
    {
        bool haveEmpty = false;
        

        // Looks the powerup up by title, so titles in PowerUpList must be unique for clients to
        // agree on the item.
        PowerUp newPower = PowerUpList.Find(p => p.Title == title);
        // Fills the first empty slot. With all slots full, slot 0 is overwritten; with two full
        // slots, a new pickup replaces the powerup in slot 0.
        for (int i = 0; i < Singleton<GlobalInformation>.instance.MaxPickUpSlots; ++i)
        {
            if (PowerUpEquipped[i] == null)
            {
                EquipPower(i, newPower);
                haveEmpty = true;
                break;
            }
        }

        if (!haveEmpty)
        {
            EquipPower(0, newPower);
        }
    }

    public string GetRandomPower()
    {
        PowerUp randomPowerUpEquipped = null;

        // The odds depend on race position from GameLogic; only positions 0 through 5 have a case.
        int actualPos = GameLogic.Instance.GetPosition(this);
        // Integer Random.Range excludes the upper bound, so rand is 0 to 99 and each threshold
        // maps to a whole-number percentage.
        int rand = UnityEngine.Random.Range(0, 100);

        switch (actualPos)
        {
            // Position 0: 86 to 99 gives Rocket (14%), anything else gives TacticalMine (86%).
            case 0:
                if (rand > 85)
                {
                    randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.Rocket);
                }
                else
                {
                    randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.TacticalMine);
                }
                break;
            // Position 1: Rocket 34%, TacticalMine 30%, Boost 35%, and LuckyCharm only when rand
            // is exactly 0 (1%).
            case 1:
                if (rand > 65)
                {
                    randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.Rocket);
                }
                else if (rand > 35)
                {
                    randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.TacticalMine);
                }
                else if (rand > 0)
                {
                    randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.Boost);
                }
                else
                {
                    randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.LuckyCharm);
                }
                break;
            // Position 2: Rocket 34%, Boost 35%, TacticalMine 22%, Special 3% for 6 to 8,
            // LuckyCharm 6% for 0 to 5.
            case 2:
                if (rand > 65)
                {
                    randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.Rocket);
                }
                else if (rand > 30)
                {
                    randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.Boost);
                }
                else if (rand > 8)
                {
                    randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.TacticalMine);
                }
                else if (rand > 5)
                {
                    randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.Special);
                }
                else
                {
                    randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.LuckyCharm);
                }
                break;
            // Position 3: Boost 39%, Rocket 35%, TacticalMine 17%, LuckyCharm 3% for 6 to 8,
            // Special 6% for 0 to 5.
            case 3:    
                if (rand > 60)
                {
                    randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.Boost);
                }
                else if (rand > 25)
                {
                    randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.Rocket);
                }
                else if (rand > 8)
                {
                    randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.TacticalMine);
                }
                else if (rand > 5)
                {
                    randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.LuckyCharm);
                }
                else
                {
                    randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.Special);
                }
                break;
            // Position 4: Boost 44%, Rocket 35%, Special 10%, TacticalMine 6% for 5 to 10,
            // LuckyCharm 5% for 0 to 4.
            case 4:
                if (rand > 55)
                {
                    randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.Boost);
                }
                else if (rand > 20)
                {
                    randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.Rocket);
                }
				else if (rand > 10)
				{
					randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.Special);
				}
                else if (rand > 4)
                {
                    randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.TacticalMine);
                }
                else
                {
                    randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.LuckyCharm);
                }
                break;
            // Position 5 never gives a TacticalMine: Boost 44%, Rocket 40%, Special 10%,
            // LuckyCharm 6%.
            case 5:
                if (rand > 55)
                {
                    randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.Boost);
                }
                else if (rand > 15)
                {
                    randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.Rocket);
                }
                else if (rand > 5)
                {
                    randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.Special);
                }
                else
                {
                    randomPowerUpEquipped = PowerUpList.Find(p => p.typeOfPowerup == PowerUpType.LuckyCharm);
                }
                break;
        }

        return randomPowerUpEquipped.Title;
    }

/// <summary>
/// Equips PowerUpList[idx] into slot pos directly, with no RPC. Update's number keys use it to put
/// list entries 0 to 4 into slot 0.
/// </summary>
public void EquipPower(int idx, int pos)
{
    PowerUp power = PowerUpList [idx];
    PowerUpEquipped [pos] = power;

		// The AI is told about the new powerup even when this racer is human; only the local
		// player's GUI is updated.
		kartAI.PickedUp(PowerUpEquipped [pos],pos);

		if (GameLogic.Instance.ThePlayer == this) {
			GUILogic.Instance.PickedUp (power,pos);
		}
}

public void EquipPower(int pos, PowerUp power)
{
    // Same as the index overload but takes the powerup itself; EquipPowerupLogic uses it on every
    // client.
    PowerUpEquipped[pos] = power;

		kartAI.PickedUp(PowerUpEquipped [pos], pos);

		if (GameLogic.Instance.ThePlayer == this) {
			GUILogic.Instance.PickedUp (power, pos);
		}
}

public void UnequipWeapon(int pos)
{
    UnloadPowerup(pos);
}
public void GearUp()
{
    characterLogic.SpeedUp();
}
public void GearDown()
{
    characterLogic.SlowDown();
}
/// <summary>
/// Returns to gear 0, lifts the slowed-down state and forgets the current secondary sound.
/// </summary>
public void ResetGear()
{
    characterLogic.MyGear = 0;
    characterLogic.slowedDown = false;
    soundController.currentSecondarySound = Sounds.None;
}

private bool canusePowerupOld;

/// <summary>
/// Whenever a character preesses a button, this is called.
/// </summary>
public void HandleInput (GameLogic.GameEvent _event)
    {
    // Each action is tested independently. Gear up clears the mounted bomb instead of changing
    // gear, and jump does nothing.
    if (_event.action == GameLogic.PlayerAction.ACTION_MOVE_GEAR_DOWN)
        {
            GearDown();
        }
        if(_event.action == GameLogic.PlayerAction.ACTION_MOVE_GEAR_UP)
        {
            characterLogic.mountCharacter.ClearBomb();
        }
        if (_event.action == GameLogic.PlayerAction.ACTION_MOVE_LEFT)
        {
            characterLogic.SwitchLaneLeft();
        }
        if (_event.action == GameLogic.PlayerAction.ACTION_MOVE_RIGHT)
        {       
            characterLogic.SwitchLaneRight();
        }
        if (_event.action == GameLogic.PlayerAction.ACTION_MOVE_JUMP)
        {
        }
        if(_event.action == GameLogic.PlayerAction.ACTION_MOVE_GEAR_RESET)
        {
            ResetGear();
        }

    }

	/// <summary>
	/// A honk id containing "Standard" keeps the default honk clip; any other id loads that
	/// character's honk clip. The mount is customized either way.
	/// </summary>
	public void Customize()
    {
        if (!Singleton<GlobalInformation>.instance.HonkSound[Singleton<GlobalInformation>.instance.SelectedCharacter].Contains("Standard"))
        {
            soundController.UpdateSound(Sounds.Honk, Singleton<CustomizationManager>.instance.GetCharacter(Singleton<GlobalInformation>.instance.SelectedCharacter).GetHonk(Singleton<GlobalInformation>.instance.HonkSound[Singleton<GlobalInformation>.instance.SelectedCharacter]).soundClip);
        }

        mountCharacter.Customize();
    }

    /// <summary>
    /// Same as Customize() but with explicit ids, so the settings need not come from the locally
    /// selected character.
    /// </summary>
    public void Customize(string honkId, int characterId, string mountId, string skinId)
    {
        if (!honkId.Contains("Standard"))
        {
            soundController.UpdateSound(Sounds.Honk, Singleton<CustomizationManager>.instance.GetCharacter(characterId).GetHonk(honkId).soundClip);
        }

        mountCharacter.Customize(characterId, mountId, skinId);
    }

    private void Awake()
    {

        // The slot array must exist before anything equips or uses a powerup; its length sets how
        // many slots EquipPowerupLogic scans.
        PowerUpEquipped = new PowerUp[Singleton<GlobalInformation>.instance.MaxPickUpSlots];
    }

    public void SetUpPowerUps()
    {
        foreach (PowerUp pups in PowerUpList)
        {
            pups.Upgrade(this);
        }
    }

    /// <summary>
    /// EndedRace becomes true only for human racers, while matchEnded is set for all. GameLogic is
    /// told before matchEnded is set.
    /// </summary>
    public void EndMatch()
    {
        if (!isAi)
        {
            endGame = true;
        }
        GameLogic.Instance.CharEndedRace(this);
        matchEnded = true;
    }

	public void Update()
    {
        // Nothing runs while paused or after the end-of-game manager has ended the match,
        // including the dodge warning and the timers.
        if (GameLogic.Instance.IsPaused() || Singleton<EndOfGameManager>.instance.matchEnded)
        {
            return;
        }

        float dt = Time.deltaTime;
        if (!isAi)
        {
            GetInput(dt);
        }

        if (!isAi && mustDodge && targetLock != null)
        {
            targetLock.Step(dt);
            soundController.PlaySecondarySound(Sounds.HomingAboutToHit, false, true);
        }

        // The powerup button follows whether the kart can switch lanes now; CanUsePowerup forwards
        // only changes.
        if (characterLogic.CanSwitchLanes())
        {
            CanUsePowerup(true);
        }else
        {
            CanUsePowerup(false);
        }

        if(Singleton<GlobalInformation>.instance.SelectedGameMode == GameMode.TimeAttack)
        {
            GUILogic.Instance.UpdateTimeAttackTimer(GameLogic.Instance.raceTime);
        }
        
        // Number keys 1 to 5 put PowerUpList entries 0 to 4 into slot 0 without going through the
        // network.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            EquipPower(0, 0);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            EquipPower(1, 0);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            EquipPower(2, 0);
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            EquipPower(3, 0);
        }

        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            EquipPower(4, 0);
        }
    }

  /// <summary>
  /// Gesture seen on the previous GetInput call; used to fire each gesture once rather than on
  /// every frame it is held.
  /// </summary>
  public InputManager.InputGesture lastGesture;
         
    /**
     * Gets the input for the local player.
     */
    public void GetInput(float dt)
    {
        // Early returns leave lastGesture unchanged, so a gesture held through them still counts
        // as new afterwards.
        if (matchEnded)
        {
            return;
        }
        if (!Singleton<GlobalInformation>.instance.SinglePlayer)
        {
            if (!photonView.isMine)
                return;
        }
        InputManager.InputGesture curGesture = InputManager.instance.GetGesture();       

        // With accelerometer input, a left or right swipe fires only after a frame with no
        // gesture, so swinging from left to right without release does not fire twice. Other
        // gestures fire whenever they differ from the last one.
        if(InputManager.instance.accelerometerSource)
        {
            if (curGesture != InputManager.InputGesture.GESTURE_NONE && lastGesture != curGesture)
            {
                if (curGesture == InputManager.InputGesture.GESTURE_SWIPE_LEFT ||
                    curGesture == InputManager.InputGesture.GESTURE_SWIPE_RIGHT)
                {
                    if (lastGesture == InputManager.InputGesture.GESTURE_NONE)
                    {

                        if (Singleton<GlobalInformation>.instance.SinglePlayer)
                            HandleGesture((int)curGesture);
                        else
                            photonView.RPC("HandleGesture", PhotonTargets.AllViaServer, (int)curGesture);
                    }
                }
                else
                {

                    if (Singleton<GlobalInformation>.instance.SinglePlayer)
                        HandleGesture((int)curGesture);
                    else
                        photonView.RPC("HandleGesture", PhotonTargets.AllViaServer, (int)curGesture);
                }
            }
        }else
        {
            // Without accelerometer input, any new gesture that differs from the previous one
            // fires, including a direct switch between swipes.
            if (curGesture != InputManager.InputGesture.GESTURE_NONE && lastGesture != curGesture)
            {
                if (Singleton<GlobalInformation>.instance.SinglePlayer)
                    HandleGesture((int)curGesture);
                else
                    photonView.RPC("HandleGesture", PhotonTargets.AllViaServer, (int)curGesture);
            }
        }

        lastGesture = curGesture;        
    }

    /// <summary>
    /// Runs on every client through the RPC, so each queues the same GameLogic event for this
    /// racer. A double swipe up maps to a gear reset.
    /// </summary>
    [PunRPC]
    public void HandleGesture(int gesture)
    {
        if (gesture == (int)InputManager.InputGesture.GESTURE_SWIPE_LEFT)
        {
            GameLogic.Instance.AddEvent(myRacerId, GameLogic.PlayerAction.ACTION_MOVE_LEFT);
        }

        if (gesture == (int)InputManager.InputGesture.GESTURE_SWIPE_RIGHT)
        {
            GameLogic.Instance.AddEvent(myRacerId, GameLogic.PlayerAction.ACTION_MOVE_RIGHT);
        }

        if (gesture == (int)InputManager.InputGesture.GESTURE_SWIPE_UP)
        {
            GameLogic.Instance.AddEvent(myRacerId, GameLogic.PlayerAction.ACTION_MOVE_GEAR_UP);
        }

        if (gesture == (int)InputManager.InputGesture.GESTURE_SWIPE_DOWN)
        {
            GameLogic.Instance.AddEvent(myRacerId, GameLogic.PlayerAction.ACTION_MOVE_GEAR_DOWN);
        }

        if (gesture == (int)InputManager.InputGesture.GESTURE_SWIPE_DOUBLE_UP)
        {
            GameLogic.Instance.AddEvent(myRacerId, GameLogic.PlayerAction.ACTION_MOVE_GEAR_RESET);
        }
    }

    /// <summary>
    /// Handing control to a human disables the AI component; ReleaseControl reverses both.
    /// </summary>
    public void TakeControl()
    {
        isAi = false;
        kartAI.enabled = false;
    }

    public void ReleaseControl()
    {
        isAi = true;
        kartAI.enabled = true;
    }

	/// <summary>
	/// Updates the GUI only when the value changes and only for the local player. The stored value
	/// starts false, so the first true is sent and the first false is not.
	/// </summary>
	private void CanUsePowerup(bool flag){
		if (canusePowerupOld != flag && this == GameLogic.Instance.ThePlayer) {
			canusePowerupOld = flag;
			GUILogic.Instance.CanUsePowerups (flag);
		}
    }


    private void TransitionLap()
    {
        // Keeps the overshoot past the spline end: at position 1005 on a spline of length 1000,
        // the kart restarts at 5.
        float endLapOffset = characterLogic.MySplinePos - characterLogic.MySpline.Length;
        // Keeps the gap between the network target and the local position: with the target at
        // 1008, the new target becomes 5 + 3 = 8.
        float newSyncPos = endLapOffset + (splineSyncPosition - characterLogic.MySplinePos);

        characterLogic.MySplinePos = endLapOffset;
        splineSyncPosition = newSyncPos;
    }

    public float splineSyncPosition;

    /// <summary>
    /// Writes gear, a lane index (0 left, 1 center, anything else 2), the spline position and the
    /// lap. DeserializeState must read these in the same order and with the same boxed types.
    /// </summary>
    public void SerializeState(PhotonStream stream, PhotonMessageInfo info)
    {
        stream.SendNext(characterLogic.MyGear);

        if (characterLogic.MySpline == GameLogic.Instance.startupTrack.mainTrackLeft)
            stream.SendNext(0);
        else if (characterLogic.MySpline == GameLogic.Instance.startupTrack.mainTrackCenter)
            stream.SendNext(1);
        else
            stream.SendNext(2);

        stream.SendNext(characterLogic.MySplinePos);

        stream.SendNext(lap);
    }


    public void DeserializeState(PhotonStream stream, PhotonMessageInfo info)
    {
        // Remote copies queue the received lane as the next spline and store the received position
        // as a sync target, instead of placing the kart there directly.
        characterLogic.MyGear = (int)stream.ReceiveNext();

        switch((int)stream.ReceiveNext())
        {
            case 0:
                characterLogic.MyNextSpline = GameLogic.Instance.startupTrack.mainTrackLeft;
                break;

            case 1:
                characterLogic.MyNextSpline = GameLogic.Instance.startupTrack.mainTrackCenter;
                break;

            case 2:
                characterLogic.MyNextSpline = GameLogic.Instance.startupTrack.mainTrackRight;
                break;
        }
        splineSyncPosition = (float)stream.ReceiveNext();
        lap = (int)stream.ReceiveNext();

    }
}
