using UnityEngine;

/// <summary>
/// Drops a pooled ExplodableObstacleAI 3 units behind the user, rotation inverted, on the user's
/// spline at moveSpeed. It runs from one unit behind the user's spline position to 2 past the
/// spline's end, with v1 and v2 equal.
/// </summary>
public class PowerUpMonkeyMine : PowerUp 
{
    public GameObject MinePrefab;
    public float moveSpeed;
    public override void Use(PlayerLogic user)
    {
        GameObject obj = ObjectPool.instance.GetObjectForType(MinePrefab.name, false);
        ExplodableObstacleAI script;
        Vector3 v1 = user.transform.position + user.transform.forward * -3;
        obj.transform.rotation = Quaternion.Inverse(user.transform.rotation);
        user.characterLogic.MyTrack.MountOnSpline(user.characterLogic.MySpline, obj);
        script = obj.GetComponent<ExplodableObstacleAI>();
        float position = user.characterLogic.MySplinePos;


        script.v1 = v1;
        script.v2 = v1;
        script.myTrack = user.characterLogic.MyTrack;
        script.spline = user.characterLogic.MySpline;
        script.objectSpeed = moveSpeed;
        script.position = position - 1;
        script.endPosition = user.characterLogic.MySpline.Length + 2;
        script.timeout = duration;
        script.MyCreator = user;
        script.canHitCreator = false;
        script.Invoke("SetHitCreator",2.0f);
        script.Init();
    }

 	public override void Upgrade(PlayerLogic user)
	{
	    base.Upgrade(user);
	}       
}
