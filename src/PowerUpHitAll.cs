using UnityEngine;

public class PowerUpHitAll : PowerUp {
    public override void Use(PlayerLogic user)
    {
        user.characterLogic.GetHit();
    }

    public override void Upgrade(PlayerLogic user)
    {
       base.Upgrade(user);
    }
}
