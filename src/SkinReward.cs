/*
 * Grants one random unpurchased skin of the selected mount of the selected character.
 */
using UnityEngine;

public class SkinReward : Reward
{
    public override void DoReward()
    {
        Singleton<CustomizationManager>.instance.GetCharacter(Singleton<GlobalInformation>.instance.SelectedCharacter).GetMount(Singleton<GlobalInformation>.instance.SelectedMount[Singleton<GlobalInformation>.instance.SelectedCharacter]).GetRandomUnpurchased().Purchase();
    }
}
