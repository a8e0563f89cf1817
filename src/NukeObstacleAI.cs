/*
 * Explodes in an area when it hits a player, hits an obstacle or times out. It hides its meshes
 * and calls GetHit on every PlayerLogic whose collider lies within aoeDamageRange, then schedules
 * SelfDestruct two seconds later. Like the other obstacles, it initialises itself in Start and
 * fires OnUse after 0.2 seconds.
 */
using UnityEngine;

public class NukeObstacleAI : ObstacleAI {
	MeshRenderer[] meshes;
	public float aoeDamageRange = 2f;

	// Use this for initialization
	public void Start () {
		Init();
		Invoke("OnUse",0.2f);
	}

	public override void OnUse() {
		base.OnUse ();
	}
	
	public override void Init() {
		base.Init ();
		meshes = GetComponentsInChildren<MeshRenderer>();
	}

	public override void Hit(PlayerLogic hitPlayer) {
		base.Hit (hitPlayer);
		for(int i = 0; i < meshes.Length; i++) {
			meshes[i].enabled = false;
		}
		// Invoke only queues the call, so the blast below still runs this frame before any
		// teardown.
		Invoke("SelfDestruct",2f); 	
	
		RaycastHit[] hits;
		// The sweep has zero length, so it only returns colliders inside a sphere of
		// aoeDamageRange (2 units by default) around the obstacle, and the direction has no
		// effect.
		hits = Physics.SphereCastAll (transform.position,aoeDamageRange,transform.right,0f);
	
		for(int i = 0; i < hits.Length; i++) {
			PlayerLogic hit = hits[i].collider.gameObject.GetComponent<PlayerLogic>();
			// Colliders with no PlayerLogic on their own GameObject are skipped. The directly hit
			// player is damaged only if its collider falls inside the sphere.
			if(hit) {
				hit.characterLogic.GetHit();
			}
		}
	}
	
	public override void HitObstacle() {
		base.HitObstacle (); 

		for(int i = 0; i < meshes.Length; i++) {
			meshes[i].enabled = false;
		}
		RaycastHit[] hits;
		// The same area blast as in Hit, so an obstacle collision or a timeout also damages nearby
		// players.
		hits = Physics.SphereCastAll (transform.position,aoeDamageRange,transform.right,0f);
	
		for(int i = 0; i < hits.Length; i++) {
			PlayerLogic hit = hits[i].collider.gameObject.GetComponent<PlayerLogic>();
			if(hit) {
				hit.characterLogic.GetHit();
			}
		}
		Invoke("SelfDestruct",2f);
	}
	
	public override void TimeOut() {
		base.TimeOut ();
		for(int i = 0; i < meshes.Length; i++) {
			meshes[i].enabled = false;
		}
		RaycastHit[] hits;
		hits = Physics.SphereCastAll (transform.position,aoeDamageRange,transform.right,0f);
	
		for(int i = 0; i < hits.Length; i++) {
			PlayerLogic hit = hits[i].collider.gameObject.GetComponent<PlayerLogic>();
			if(hit) {
				hit.characterLogic.GetHit();
			}
		}
		Invoke("SelfDestruct",2f);
	}
	
	public override void SelfDestruct() {
		for(int i = 0; i < meshes.Length; i++) {
			meshes[i].enabled = true;
		}
		base.SelfDestruct ();
	}
}
