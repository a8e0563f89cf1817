/*
 * Starts the obstacle on its own, switches on its onUse particle when enabled, and fires OnUse
 * after 0.2 seconds. A player hit slows that player for slowingTime. Every outcome hides the
 * meshes and schedules SelfDestruct two seconds later.
 */
using UnityEngine;

public class SlowingObstacleAI : ObstacleAI {
	MeshRenderer[] meshes;
	public float slowingTime;
	
	// Use this for initialization
	public void Start () {
		Init();
		Invoke("OnUse",0.2f);
	}
	
	public override void Init() {
		base.Init (); 
		if(ParticleEffectsOn) {
			particleController.SetActiveParticle("onUse",true);
		}
		meshes = GetComponentsInChildren<MeshRenderer>();
	}
	
	public override void Hit(PlayerLogic hitPlayer) {
		base.Hit (hitPlayer); 
		for(int i = 0; i < meshes.Length; i++) {
			meshes[i].enabled = false;
		}
		Invoke("SelfDestruct",2f);
		hitPlayer.characterLogic.Slow(slowingTime);
		// Only the player that GameLogic.Instance tracks as ThePlayer gets the camera goo effect,
		// and it lasts as long as the slow does.
		if(hitPlayer == GameLogic.Instance.ThePlayer)
		{
			Singleton<SkateCamera>.instance.GooVisionOn(slowingTime);
		}
	}
	
	public override void OnUse() {
		base.OnUse ();
	}
	
	public override void HitObstacle() {
		base.HitObstacle (); 
		for(int i = 0; i < meshes.Length; i++) {
			meshes[i].enabled = false;
		}
		Invoke("SelfDestruct",2f);
	}
	
	public override void TimeOut() {
		base.TimeOut ();
		for(int i = 0; i < meshes.Length; i++) {
			meshes[i].enabled = false;
		}
		Invoke("SelfDestruct",2f);
	}
	
	public override void SelfDestruct() {
		// Shows the hidden renderers again before the base teardown.
		for(int i = 0; i < meshes.Length; i++) {
			meshes[i].enabled = true;
		}
		base.SelfDestruct ();
	}
}
