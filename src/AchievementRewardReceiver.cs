/*
 * Credits a given reward amount as silver coins to the player's character.
 */
using UnityEngine;

public class AchievementRewardReceiver : MonoBehaviour
{
	public void AddRewardToPlayer(int reward)
	{
		GameLogic.Instance.ThePlayer.AddSilverCoins(reward);
	}
}
