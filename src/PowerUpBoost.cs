/*
 * Starts the nitro particle, animation and sound, then boosts the user for duration seconds. The
 * stop-sound and boost-off callbacks are scheduled by name after duration. The user is kept in a
 * field because those callbacks take no arguments, so another Use before they run replaces it.
 */
using UnityEngine;


public class PowerUpBoost : PowerUp {
    private PlayerLogic user;
    public override void Use(PlayerLogic user)
    {
        this.user = user;
        user.particleController.SetActiveParticle("onNitroUse");
        user.animationController.SetNitro(true);
        user.soundController.playSoundEffect(Sounds.BoostOn);
        user.characterLogic.Boost(duration);
        Invoke("stopBoostSound", duration);
        Invoke("playBoostOFFSoundEffect", duration);
        user.soundController.PlaySound(Sounds.BoostOff, false, true);


    }

    public void stopBoostSound()
    {
        user.soundController.stopSoundEffect();
    }

    public void playBoostOFFSoundEffect()
    {
        user.soundController.playSoundEffect(Sounds.BoostOff);
    }

    public override void Upgrade(PlayerLogic user)
    {
        base.Upgrade(user);
    }
}
