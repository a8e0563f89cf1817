/*
 * Grants a fixed number of silver coins. If a scene object named "AchievementRewardReceiver"
 * exists, the coins go through it; otherwise they are added straight to the global SilverCoins. A
 * reward sound then plays if a MenuSFXController exists.
 */
using UnityEngine;

public class CoinReward : Reward
{
    public int ammount;
    public AchievementRewardReceiver receiver; 

    public override void DoReward()
    {
		Debug.LogWarning ("CoinReward::DoReward() - " + ammount);
        // The receiver field is looked up by GameObject name on each call, so any value set in the
        // inspector is overwritten.
        GameObject g = GameObject.Find("AchievementRewardReceiver");
        if (g != null) {
            receiver = g.GetComponent<AchievementRewardReceiver>();
            receiver.AddRewardToPlayer(ammount);
        }else
        {
			Singleton<GlobalInformation>.instance.SilverCoins += ammount;
        }

        // coin sound
        MenuSFXController sounds = GameObject.FindObjectOfType<MenuSFXController>();
        if (sounds != null)
        {
            sounds.PlaySound((int)MenuSFXCall.Reward);
        }
    }
}
