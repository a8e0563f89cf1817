using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Picks two different random entries from the user's PowerUpList, leaving this power out, and
/// equips them in slots 0 and 1. Remove takes out the picked index by value, and indices are
/// unique, so the second pick cannot repeat the first. The list needs at least two other entries.
/// </summary>
public class PowerUpMystery : PowerUp {

    public override void Use(PlayerLogic user)
    {
        List<int> indecies = new List<int>();
        for (int i = 0; i < user.PowerUpList.Count; ++i )
        {
            if ( user.PowerUpList[i] != this )
            {
                indecies.Add(i);
            }
        }

        int r = indecies[Random.Range(0, indecies.Count)];
        indecies.Remove(r);
        user.EquipPower(r, 0);

        r = indecies[Random.Range(0, indecies.Count)];
        indecies.Remove(r);
        user.EquipPower(r, 1);

    }

	public override void Upgrade(PlayerLogic user)
	{
	    base.Upgrade(user);
	}
}
