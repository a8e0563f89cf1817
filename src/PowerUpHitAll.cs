using UnityEngine;

/// <summary>
/// Calls GetHit on every PlayerLogic in the scene except the user.
/// </summary>
public class PowerUpHitAll : PowerUp {
    public override void Use(PlayerLogic user)
    {
        foreach (PlayerLogic player in FindObjectsOfType<PlayerLogic>())
            if (player != user)
                player.characterLogic.GetHit();
    }

    public override void Upgrade(PlayerLogic user)
    {
       base.Upgrade(user);
    }
}
