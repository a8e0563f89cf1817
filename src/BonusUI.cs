/*
 * Shows one slot of the daily bonus screen. Setup fills the slot from a Reward and hides the
 * highlight. HighLight marks the slot, grants its reward and saves the global values.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class BonusUI : MonoBehaviour
{
    public Text rewardTitle;
    public Image rewardIcon;
    public Image highlightLayer;

    private Reward reward;

    /// <summary>
    /// The reward's title is used as a localization key, not shown as is. The highlight starts
    /// hidden; BonusManager turns it back on for today's slot.
    /// </summary>
    public void Setup(Reward r)
    {
        reward = r;
        rewardTitle.text = LanguageManager.Instance.GetTextValue(r.title);
        rewardIcon.sprite = r.icon;
        highlightLayer.enabled = false;
    }

    /// <summary>
    /// Setup must have run first, because the reward field is null until then.
    /// </summary>
    public void HighLight()
    {
        highlightLayer.enabled = true;
        reward.DoReward();
        Singleton<GlobalInformation>.instance.SaveMyValues();
    }
}
