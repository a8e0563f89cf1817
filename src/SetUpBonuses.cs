/*
 * Pairs each BonusesUI with the Bonus at the same index, in Awake and again on Refresh. The
 * bonuses array must be at least as long as bonusesUIs.
 */
using UnityEngine;

public class SetUpBonuses : MonoBehaviour
{
    public BonusesUI[] bonusesUIs;
    public Bonus[] bonuses;

    // Use this for initialization
    void Awake()
    {
        Refresh();
    }

    public void Refresh()
    {
        for (int i = 0; i < bonusesUIs.Length; i++)
        {
            bonusesUIs[i].Setup(bonuses[i]);
        }
    }
}
