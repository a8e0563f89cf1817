/*
 * Base for daily bonus rewards. The title is a localization key, the icon is shown by BonusUI, and
 * DoReward grants the reward.
 */
using UnityEngine;

public abstract class Reward: MonoBehaviour
{
    public string title;
    public Sprite icon;
    public abstract void DoReward();
}
