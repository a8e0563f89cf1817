using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Kart ai. This controls the kart as if it was an intelligent computer. It manages what tactics will be used, and requires
/// a good design overall
/// </summary>
public class KartAI : AILogic 
{
	//does the nitro tactic?
	public bool		AI_doNitro;
	//a temp variable for the randomness at doing the nitro
	private int rand;
    //temporal list of the equip in the inventory, is removed when the AI uses it
	private List<PowerUpType> equipped=new List<PowerUpType>(3);
	//the priority of the equips
	private List<int> priorityOfEquip=new List<int>();
	/// <summary>
	/// Start this instance.
	/// </summary>
	public void Start()
	{
		// Rerolls the nitro decision every 3 s, first after 3 s.
		InvokeRepeating("nitroChance",3f,3f);
	}
	
	/// <summary>
	/// Nitros the chance.
	/// </summary>
	public void nitroChance()
	{
		rand =  Random.Range (0,100);
		// Random.Range with ints excludes the upper bound, so rand is 0 to 99 and 21 of those
		// values pass, a 21% chance.
		if(rand <=20)
			//if it meet the expectation it behaves as if the nitro is being used
			AI_doNitro=true;
		else
			AI_doNitro=false;
	}
	
	protected override void UsePowerup()
	{
		// Uses the first type that has a slot, then clears both the slot and the priority entry so
		// the item is not used twice.
		for (int i = 0; i < priorityOfEquip.Count; i++) {
			
			if(priorityOfEquip[i]>=0)
			{
					playerLogic.UsePowerup(priorityOfEquip[i]);

				equipped[priorityOfEquip[i]]=PowerUpType.Null;
				priorityOfEquip[i]=-1;
				break;
			}
			
		}

		decisionTime = -0.5f;
	}
	
	/// <summary>
	///look at the receiving item, take it as a remainder that he could do clever decisions about equiping a new weapon, if he has to much to other racers, he'll save it for slow weapons
	/// </summary>
	/// <param name="powerup">Powerup.</param>
	/// <param name="pos">Position.</param>
	public override void PickedUp(object powerup, int pos)
	{
		
		if (powerup == null)
			return;
		//if the equipped list isnt initialzed, set all of the equips to null
		if(equipped.Count==0){
			
			equipped.Add(PowerUpType.Null);
			equipped.Add(PowerUpType.Null);
			equipped.Add(PowerUpType.Null);
		}
		
		PowerUp po = (PowerUp)powerup;
		// pos is clamped so only slots 0 and 1 receive pickups.
		int temp=Mathf.Clamp (pos,0,1);

		equipped[temp]=po.TypeOfPowerup;
	}
	
	protected override void DecideNitro()
	{
		doNitroAI();
	}
	
	private void doNitroAI()
	{
		// if the random chance says to mantain the booming on, then it will mantain it, else the "nitro" will be off
		if (AI_doNitro)
		{
			characterLogic.SpeedUp();
			characterLogic.NitroBehaviour();
		}
		else
		{
			//by default it wont speedup in the boost
			animationController.SetNitro (false);
			// Without the nitro roll the kart is forced back to gear 0 each decision, so
			// NitroBehaviour refills the tank.
			characterLogic.MyGear = 0;
			characterLogic.NitroBehaviour();
		}
	}
	
	protected override void DecideTowardsOtherChar(bool canDodgeLeft, bool canDodgeRight)
	{
		Spline spline = characterLogic.MySpline;
		Track track = characterLogic.MyTrack;
		float time = spline.ConvertDistanceToNormalizedParameter(characterLogic.MySplinePos);
		float normTimeL = track.mainTrackLeft.Length * time / spline.Length;
		float normTimeR = track.mainTrackRight.Length * time / spline.Length;
		float normTimeC = track.mainTrackCenter.Length * time / spline.Length;
		
		// Nothing has been picked up yet, and PrioritizeEquips needs a filled list.
		if(equipped.Count==0)
		return;

        //choose the priority for use the items 
		PrioritizeEquips();
		LookForPowerupUseSimple(canDodgeLeft, canDodgeRight, normTimeL, normTimeC, normTimeR);
	}

	/// <summary>
	/// Looks for use the powerup. Based on the priority of equips, change the lineofsight of the detectors of enemies
	/// It doesnt use all of the possibilites instead, it only use the powerup with bigger possibilites of hitting
	/// </summary>
	/// <param name="canDodgeLeft">If set to <c>true</c> can dodge left.</param>
	/// <param name="canDodgeRight">If set to <c>true</c> can dodge right.</param>
	/// <param name="normTimeL">Norm time l.</param>
	/// <param name="normTimeC">Norm time c.</param>
	/// <param name="normTimeR">Norm time r.</param>
	private void PowerupUseSimple(bool canDodgeLeft, bool canDodgeRight, float normTimeL, float normTimeC, float normTimeR)
	{
		Spline spline = characterLogic.MySpline;
		Track track = characterLogic.MyTrack;
		PlayerLogic charC = null;
		PlayerLogic charSideR = null;
		PlayerLogic charSideL = null;
        PowerUpType p = equipped[0];

        if (p == PowerUpType.Null)
            return;
		//no mines
		if(p == PowerUpType.Rocket || p == PowerUpType.SpecialBallistic)
		{
			//look to the same lane for enemies 
			charC = track.GetClosestCharAhead(track.mainTrackCenter, normTimeC);
			//look to the right lane for enemies 
			charSideR = track.GetClosestCharAhead(track.mainTrackRight, normTimeR);
			//look to the left lane for enemies 
			charSideL = track.GetClosestCharAhead(track.mainTrackLeft, normTimeL);
		}
		else
		{
			//for mines its necessary to change the lineofsight, put it backwards
			charC = track.GetClosestCharBehind(track.mainTrackCenter, normTimeC);
			charSideR = track.GetClosestCharBehind(track.mainTrackRight, normTimeR);
			charSideL = track.GetClosestCharBehind(track.mainTrackLeft, normTimeL);
		}
		
		if (spline == track.mainTrackCenter)
		{
            //if the center hadnt null, then use the weapon
			if (charC != null)
			{
				currentTactic.Add(AIActions.UsePowerup);
			}
			//randomly change line
			else if (Random.Range(0, 10) > 5 && canDodgeLeft)
			{
				currentTactic.Add(AIActions.ChangeLaneLeft);
			}
			else if (Random.Range(0, 10) > 5 && canDodgeRight)
			{
				currentTactic.Add(AIActions.ChangeLaneRight);
			}
		}
		//go left
		else if (spline == track.mainTrackLeft)
		{
			if (charSideL != null)
			{
				currentTactic.Add(AIActions.UsePowerup);
			}
			else if (canDodgeRight && Random.Range(0, 10) > 5)
			{
				currentTactic.Add(AIActions.ChangeLaneRight);
			}
		}
		//go right
		else
		{
			if (charSideR != null)
			{
				currentTactic.Add(AIActions.UsePowerup);
			}
			else if (canDodgeLeft && Random.Range(0, 10) > 5)
			{
				currentTactic.Add(AIActions.ChangeLaneLeft);
			}
		}
	}

    /// <summary>
    /// Looks for powerup use, use more lines of sight that previous vague powerupuse
    /// </summary>
    /// <param name="canDodgeLeft">If set to <c>true</c> can dodge left.</param>
    /// <param name="canDodgeRight">If set to <c>true</c> can dodge right.</param>
    /// <param name="normTimeL">Norm time l.</param>
    /// <param name="normTimeC">Norm time c.</param>
    /// <param name="normTimeR">Norm time r.</param>
	private void LookForPowerupUseSimple(bool canDodgeLeft, bool canDodgeRight, float normTimeL, float normTimeC, float normTimeR)
	{
		Track track = characterLogic.MyTrack;
		PlayerLogic charC = null;
		PlayerLogic charSideR = null;
		PlayerLogic charSideL = null;
		PowerUpType p = PowerUpType.Null;
		for (int i = 0; i < priorityOfEquip.Count; i++)
		{
			if (priorityOfEquip[i] != -1)
			{
				p = equipped[priorityOfEquip[i]];
				break;
			}
		}
		
		if (p == PowerUpType.Null)
			return;
		
		// Forward weapons look for karts ahead on each lane, and mines look for karts behind.
		if (p == PowerUpType.Rocket || p == PowerUpType.SpecialBallistic)
		{
			charC = track.GetClosestCharAhead(track.mainTrackCenter, normTimeC);
			charSideR = track.GetClosestCharAhead(track.mainTrackRight, normTimeR);
			charSideL = track.GetClosestCharAhead(track.mainTrackLeft, normTimeL);
			DecideLaneSpecificEquipSimple(canDodgeLeft, canDodgeRight, charC, charSideR, charSideL);
		}
		else if (p == PowerUpType.TacticalMine || p == PowerUpType.MovingMine)
		{
			charC = track.GetClosestCharBehind(track.mainTrackCenter, normTimeC);
			charSideR = track.GetClosestCharBehind(track.mainTrackRight, normTimeR);
			charSideL = track.GetClosestCharBehind(track.mainTrackLeft, normTimeL);
			DecideLaneSpecificEquipSimple(canDodgeLeft, canDodgeRight, charC, charSideR, charSideL);
		}
		else
		{
			// Other powerups are used at random: 51 to 99 out of 0 to 99, a 49% chance.
			if(Random.Range(0,100)>50)
				currentTactic.Add(AIActions.UsePowerup);
		}
	}
	/// <summary>
	/// Looks for powerup use, use more lines of sight that previous vague powerupuse
	/// </summary>
	/// <param name="canDodgeLeft">If set to <c>true</c> can dodge left.</param>
	/// <param name="canDodgeRight">If set to <c>true</c> can dodge right.</param>
	/// <param name="normTimeL">Norm time l.</param>
	/// <param name="normTimeC">Norm time c.</param>
	/// <param name="normTimeR">Norm time r.</param>
	private void LookForPowerupUseComplicated(bool canDodgeLeft, bool canDodgeRight, float normTimeL, float normTimeC, float normTimeR)
	{
		Track track = characterLogic.MyTrack;
		PlayerLogic charC = null;
		PlayerLogic charSideR = null;
		PlayerLogic charSideL = null;
		PowerUpType p = PowerUpType.Null;
		for (int i = 0; i < priorityOfEquip.Count; i++)
		{
			if (priorityOfEquip[i] != -1)
			{
				p = equipped[priorityOfEquip[i]];
				break;
			}
		}
		
		if (p == PowerUpType.Null)
			return;
		
		if (p == PowerUpType.Rocket || p == PowerUpType.SpecialBallistic)
		{
			charC = track.GetClosestCharAhead(track.mainTrackCenter, normTimeC);
			charSideR = track.GetClosestCharAhead(track.mainTrackRight, normTimeR);
			charSideL = track.GetClosestCharAhead(track.mainTrackLeft, normTimeL);
			DecideLaneSpecificEquipSimple(canDodgeLeft, canDodgeRight, charC, charSideR, charSideL);
		}
		else if (p == PowerUpType.TacticalMine || p == PowerUpType.MovingMine)
		{
			charC = track.GetClosestCharBehind(track.mainTrackCenter, normTimeC);
			charSideR = track.GetClosestCharBehind(track.mainTrackRight, normTimeR);
			charSideL = track.GetClosestCharBehind(track.mainTrackLeft, normTimeL);
			DecideLaneSpecificEquipSimple(canDodgeLeft, canDodgeRight, charC, charSideR, charSideL);
		}
		else
		{
		}
	}
	
	private void DecideLaneSpecificEquipSimple(bool canDodgeLeft, bool canDodgeRight, PlayerLogic charC, PlayerLogic charSideR, PlayerLogic charSideL)
	{
		Spline spline = characterLogic.MySpline;
		Track track = characterLogic.MyTrack;
		// In the center lane the kart fires when a target shares its lane, otherwise it moves
		// toward a side lane that has one.
		if (spline == track.mainTrackCenter)
		{
			if (charC != null)
			{
				currentTactic.Add(AIActions.UsePowerup);
			}
			else
			{
				if (canDodgeLeft && charSideL != null)
					currentTactic.Add(AIActions.ChangeLaneLeft);
				else if (canDodgeRight && charSideR != null)
					currentTactic.Add(AIActions.ChangeLaneRight);
			}
		}
		//go left
		else if (spline == track.mainTrackLeft)
		{
			// From the left lane the only move is right, taken when a target is in the center or
			// the right lane.
			if (charSideL != null)
			{
				currentTactic.Add(AIActions.UsePowerup);
			}
			else if (canDodgeRight && (charC != null || charSideR != null))
			{
				currentTactic.Add(AIActions.ChangeLaneRight);
			}
			
		}
		//go right
		else
		{
			if (charSideR != null)
			{
				currentTactic.Add(AIActions.UsePowerup);
			}
			else if (canDodgeLeft && (charC != null || charSideL != null))
			{
				currentTactic.Add(AIActions.ChangeLaneLeft);
			}
		}
	}
	/// <summary>
	/// Prioritizes the equips.
	/// </summary>
	private void PrioritizeEquips()
	{
		// priorityOfEquip has one entry per PowerUpType, indexed by the enum value. Each entry
		// holds the slot holding that type, or -1.
		int tamPrior = priorityOfEquip.Count;
		if (tamPrior == 0)
		{
			for (int i = 0; i < System.Enum.GetNames(typeof(PowerUpType)).Length; i++)
			{
				priorityOfEquip.Add(-1);
			}
		}
		
		int pos = 0;
		PowerUpType p;
		// A do-while reads equipped[0] before checking the count, so equipped must not be empty;
		// DecideTowardsOtherChar returns early when it is.
		do
		{
			p = equipped[pos];
			if (p != PowerUpType.Null)
			{
				// Because lookups scan by type index, the lowest enum value held is used first. If
				// two slots hold the same type, the later slot wins.
				priorityOfEquip[(int)p] = pos;
			}
			pos++;
		} while (pos < equipped.Count);
	}

}
