/*
 * Moves an object in local space from v1 toward v2 on a speed ramp that restarts on each leg. On
 * arrival it either jumps back to v1 or reverses direction, and it does nothing while the game is
 * paused.
 */
using UnityEngine;

public class SimpleMovingAI : MonoBehaviour {

	public Vector3 v1;
	public Vector3 v2;
	
	public float Speed = 10f;
	public bool loopOneWay = false;
	public bool loopTwoWay = true;
	
	protected Vector3 targetPos;
	protected Vector3 sourcePos;
	
	protected float fakeAccel;
	protected float distance;
	
	
	// Use this for initialization
	void Start () {
		transform.localPosition = v1;
		sourcePos = v1;
		targetPos = v2;
		
		// Speed + fakeAccel equals the seconds spent in the current leg, so the object starts from
		// rest; after 2 seconds it moves at 2 units per second.
		fakeAccel = -Speed;
		distance = Vector3.Distance(v1,v2) ; 
	}

	// Update is called once per frame
	void Update() {
		
		if(GameLogic.Instance != null && GameLogic.Instance.IsPaused() ) {
			return;
		}
		
		float deltaTime = Time.deltaTime;
		
		Vector3 pos = transform.localPosition;
		fakeAccel += deltaTime ;
		Vector3 newPos = Vector3.MoveTowards(pos,targetPos,(Speed + fakeAccel) * deltaTime);
		
		// Tests the position from before this frame's step, so arrival is seen one frame late.
		// With neither loop flag set, the object stays at the target.
		if(Vector3.Distance (sourcePos, pos) >= distance ) {
			if(loopOneWay) {
				transform.localPosition  = v1;
				fakeAccel = -Speed;
			}else if(loopTwoWay) {
				if(targetPos == v2) {
					targetPos = v1;
					sourcePos = v2;
					transform.localPosition = sourcePos;
				}else {
					targetPos = v2;
					sourcePos = v1;
					transform.localPosition = sourcePos;
				}
				
				fakeAccel = -Speed;
			}
			
		} else {
			transform.localPosition = newPos;
		}
		
	}
}
