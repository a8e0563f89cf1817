using UnityEngine;

public class ObstacleAI : PlayerBase {
	//A mine stays at v1, or sweeps between v1 and v2 at objectSpeed; a projectile leaves them zero
	public Vector3 v1;
	public Vector3 v2;
	public Track myTrack;
	public Spline spline;
	public float objectSpeed;
	//Distance on the spline; a projectile flies from position to endPosition
	public float position;
	public float endPosition;
	public float timeout;
	public PlayerLogic MyCreator;
	public bool canHitCreator;

	public bool ParticleEffectsOn { get { return particleController != null; } }

	private float time;
	//Hit, crashed or timed out: waits for SelfDestruct
	private bool done;
	private bool onSpline;
	private bool towardsV2;
	//The kart ahead the projectile is homing in on
	private PlayerLogic target;

	public void SetHitCreator() {
		canHitCreator = true;
	}

	public virtual void Init() {
		time = 0;
		done = false;
		towardsV2 = true;
		onSpline = v1 == Vector3.zero && v2 == Vector3.zero;
		myTrack.MountOnSpline(spline, gameObject);
		if (onSpline)
			PlaceOnSpline();
		else
			transform.position = v1;
	}

	public virtual void OnUse() {
		if (ParticleEffectsOn)
			particleController.SetActiveParticle("onUse", true);
	}

	void Update() {
		if (done)
			return;
		time += Time.deltaTime;
		if (time >= timeout) {
			TimeOut();
		} else if (onSpline) {
			position = Mathf.MoveTowards(position, endPosition, objectSpeed * Time.deltaTime);
			PlaceOnSpline();
			if (position >= endPosition)
				TimeOut();
			else
				LockTarget();
		} else if (v1 != v2) {
			Vector3 goal = towardsV2 ? v2 : v1;
			transform.position = Vector3.MoveTowards(transform.position, goal, objectSpeed * Time.deltaTime);
			if (transform.position == goal)
				towardsV2 = !towardsV2;
		}
	}

	private void PlaceOnSpline() {
		transform.position = spline.GetPositionOnSpline(spline.ConvertDistanceToNormalizedParameter(position));
	}

	//Warns the closest kart less than a second ahead that it must leave the lane
	private void LockTarget() {
		PlayerLogic ahead = myTrack.GetClosestCharAhead(spline, spline.ConvertDistanceToNormalizedParameter(position));
		if (ahead != null && ahead.characterLogic.MySplinePos - position > objectSpeed)
			ahead = null;
		if (ahead != target) {
			ReleaseTarget();
			target = ahead;
			if (target != null)
				target.MustLeaveLane();
		}
	}

	private void ReleaseTarget() {
		if (target != null)
			target.LeaveLane = false;
		target = null;
	}

	void OnTriggerEnter(Collider other) {
		if (done)
			return;
		PlayerLogic player = other.GetComponent<PlayerLogic>();
		if (player == null) {
			if (other.CompareTag("Obstacle"))
				HitObstacle();
		} else if (player != MyCreator || canHitCreator) {
			if (player.characterLogic.IsRingOfFire())
				HitObstacle();
			else if (!player.characterLogic.IsIntangible() && !player.characterLogic.IsInvincible())
				Hit(player);
		}
	}

	private void Finish() {
		done = true;
		ReleaseTarget();
	}

	public virtual void Hit(PlayerLogic hitPlayer) {
		Finish();
	}

	public virtual void HitObstacle() {
		Finish();
	}

	public virtual void TimeOut() {
		Finish();
	}

	public virtual void SelfDestruct() {
		CancelInvoke();
		myTrack.DismountFromSpline(spline, gameObject);
		if (ParticleEffectsOn)
			particleController.TurnOffParticles();
		ObjectPool.instance.PoolObject(gameObject);
	}
}
