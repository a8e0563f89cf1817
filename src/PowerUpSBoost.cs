using UnityEngine;

/// <summary>
/// Boosts the user for duration seconds, with none of the particle or sound effects used by
/// PowerUpBoost.
/// </summary>
public class PowerUpSBoost : PowerUp {
    public override void Use(PlayerLogic user)
    {
        user.characterLogic.Boost(duration);
    }

    public override void Upgrade(PlayerLogic user)
    {
        base.Upgrade(user);
    }
}
