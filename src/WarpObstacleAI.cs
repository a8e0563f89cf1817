/*
 * A warp obstacle that activates 0.2 s after spawning. When it hits a player, it swaps that
 * player's spline and spline position with its creator's, turning on the warp camera effect if the
 * local player is either one. Hit, HitObstacle and TimeOut each schedule SelfDestruct two seconds
 * later.
 */
using UnityEngine;

public class WarpObstacleAI : ObstacleAI
{
	// Use this for initialization
	public void Start()
	{		
		Init();
		Invoke("OnUse", .2f);
	}

	public override void OnUse()
	{
		base.OnUse();
	}

	public override void Init()
	{
		base.Init();
	}

	public override void Hit(PlayerLogic hitPlayer)
	{
		base.Hit(hitPlayer);
		Invoke("SelfDestruct", 2.0f);
		
		if (hitPlayer == GameLogic.Instance.ThePlayer || MyCreator == GameLogic.Instance.ThePlayer) {
			Singleton<SkateCamera>.instance.WarpVisionOn();
		}

        float tempPos = MyCreator.characterLogic.MySplinePos;
		Spline tempSpline = MyCreator.characterLogic.MySpline;
        MyCreator.characterLogic.MySplinePos = hitPlayer.characterLogic.MySplinePos;
        MyCreator.characterLogic.MySpline = hitPlayer.characterLogic.MySpline;
        hitPlayer.characterLogic.MySplinePos = tempPos;
        hitPlayer.characterLogic.MySpline = tempSpline;
        // Cancelling lane swaps stops either kart from continuing a lane change begun on its old
        // spline.
        MyCreator.characterLogic.CancelLaneSwapping();
        hitPlayer.characterLogic.CancelLaneSwapping();
	}

	public override void HitObstacle()
	{
		base.HitObstacle();
		Invoke("SelfDestruct", 2.0f);
	}

	public override void TimeOut()
	{
		base.TimeOut();
		Invoke("SelfDestruct", 2.0f);
	}

	public override void SelfDestruct()
	{
		base.SelfDestruct();
	}
}
