using UnityEngine;

/// <summary>
/// Starts the ring-of-fire state on the user for duration seconds. If a visual is set, a pooled
/// copy is attached 0.4 units above the user with a DestoryDelayed added to remove it after
/// duration.
/// </summary>
public class PowerUpRingOfFire : PowerUp {
    public GameObject visual;
    public override void Use(PlayerLogic user)
    {
        user.characterLogic.MakeRingOfFire(duration);
        if (visual)
        {
            GameObject obj = ObjectPool.instance.GetObjectForType(visual.name, false);
            DestoryDelayed comp = obj.AddComponent<DestoryDelayed>();
            comp.DestoryIn(duration);
            obj.transform.parent = user.gameObject.transform;
            obj.transform.localPosition = new Vector3(0, 0.4f, 0);
        }
    }

    public override void Upgrade(PlayerLogic user)
    {
        base.Upgrade(user);
    }
}
