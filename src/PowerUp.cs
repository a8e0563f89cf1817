/*
 * Base class for a pickup that a player triggers through Use. Upgrade lengthens the duration of
 * timed kinds according to the user's weapon effectiveness, and GetPicked gives a random weight
 * plus a rank bonus.
 */
using UnityEngine;


public abstract class PowerUp : MonoBehaviour 
{
    public Sprite UIgraphic;
    public string Title;
    public string Description;
    
    public float duration = 30.0f;
    public PowerUpType typeOfPowerup;
    public bool upgraded = false;
    public abstract void Use(PlayerLogic user);

    public float Duration
    {
        get { return duration; }
        set { duration = value; }
    }

    public PowerUpType TypeOfPowerup {
        get { return typeOfPowerup; }
    }


    
    /// <summary>
    /// Profit is the effectiveness percentage divided by 100. The local player uses its own
    /// upgrade; bots use the campaign node's botupgradelevel, or 3 if that node is missing.
    /// Duration 30 with effectiveness 20 becomes 36, and each further call grows it from its
    /// current value.
    /// </summary>
    public virtual void Upgrade(PlayerLogic user)
    {
		float Profit = 0.0f;
		if (user == GameLogic.Instance.ThePlayer)
			Profit = Singleton<CustomizationManager>.instance.GetCharacter(user.playerId).GetWeaponUpgrade(TypeOfPowerup).GetWeaponEffectiveness()/100f;
		else
		{
			int botLVL = 3;
			if (Singleton<GlobalInformation>.instance.campainMap.GetArea(Singleton<GlobalInformation>.instance.campainAreaId).GetNode(Singleton<GlobalInformation>.instance.campainNodeId)!=null)
				botLVL = Singleton<GlobalInformation>.instance.campainMap.GetArea(Singleton<GlobalInformation>.instance.campainAreaId).GetNode(Singleton<GlobalInformation>.instance.campainNodeId).botupgradelevel;
			Profit = Singleton<CustomizationManager>.instance.GetCharacter(user.playerId).GetWeaponUpgrade(TypeOfPowerup).GetWeaponEffectiveness(botLVL)/100f;
		}
		if (TypeOfPowerup == PowerUpType.Boost ||
			TypeOfPowerup == PowerUpType.Special ||
			TypeOfPowerup == PowerUpType.ShieldActive ||
			TypeOfPowerup == PowerUpType.SpecialBallistic)
		{
			Duration +=  Duration * Profit;
		}
    }
    
    /// <summary>
    /// Random.Range with integers excludes the upper bound, so the result is 0–99 plus twice the
    /// rank; rank 5 adds 10.
    /// </summary>
    public virtual float GetPicked(int idx)
    {
        return Random.Range(0, 100) + Singleton<CustomizationManager>.instance.GetCharacter(idx).GetWeaponUpgrade(TypeOfPowerup).currentRank*2;
    }
}
