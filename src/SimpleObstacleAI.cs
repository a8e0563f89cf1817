/*
 * Moves an obstacle in world space from v1 toward v2, with an optional bounce arc when fakeGravity
 * is nonzero. It scales an optional Shadow at v2 as the obstacle gets closer. Hit freezes the
 * obstacle and starts flicker effects, and Reset sends it back to v1 and deactivates it. Touching
 * an obstacle-tagged trigger makes it wait out a longer delay and then reset.
 */
using UnityEngine;

public class SimpleObstacleAI : MonoBehaviour
 {
	protected float speed = 5f;
	public float objectSpeed = 10f;
	
	public Vector3 v1;
	public Vector3 v2;
	
	public float fakeGravity = 10f;
	public float bounceFloor;
	public float bounceForce;
	protected float bounceSpeed = -1f;
	
	public bool loop = true;
	
	protected bool hit;
	protected float timeToReset = 3f;
	protected float movDistance;
	protected float counterToReset;
	
	public GameObject Shadow;
	
	protected bool stuck;
	
	void Start() {
		if(fakeGravity != 0) {
			// A bouncing obstacle measures only its horizontal travel, because its height changes
			// all the time.
			movDistance = Vector2.Distance(new Vector2(v1.x,v1.z), new Vector2(v2.x,v2.z) ); 
			bounceSpeed = bounceForce;
		}else {
			movDistance = Vector3.Distance(v1,v2) ; 
		}
		
		if(Shadow != null) {
			Shadow.gameObject.SetActive(true);
		}
	}
	
	void Update()
	{
		// There is no null check here, so GameLogic.Instance must exist.
		if(GameLogic.Instance.IsPaused()) {
			return;
		}
		
		float deltaTime = Time.deltaTime;
		
		if(stuck) {
			counterToReset += deltaTime;
			if(counterToReset > timeToReset) {
				Reset ();	
			} 	
			return;
		}
		
		Vector3 pos = transform.position;
		
		Vector3 newPos;
		if(fakeGravity != 0)
		{
			// Setting y to v2.y keeps MoveTowards horizontal; setting y to v1.y afterwards makes
			// the distance from v1 horizontal too, which matches movDistance.
			pos.y = v2.y;
			newPos = Vector3.MoveTowards(pos,v2,objectSpeed * deltaTime);
			
			pos.y = v1.y;
			
			float newVerticPos = transform.position.y + bounceSpeed * objectSpeed * deltaTime;
			
			// Applied after newVerticPos is computed, so the change in speed only shows next
			// frame.
			bounceSpeed -= fakeGravity * Time.deltaTime;
			
			newPos.y = newVerticPos;
			
			// Once the obstacle drops 0.1 below bounceFloor it bounces back up, and this frame it
			// does not move at all.
			if(newVerticPos <= (bounceFloor - 0.1) ) {
				bounceSpeed = bounceForce;
				return;
			} 
		}else {
			newPos = Vector3.MoveTowards(pos,v2,objectSpeed * deltaTime);
		}
	
		float distance = Vector3.Distance(pos, v1);
	
		if(distance >= movDistance ) {
			if(loop) {
				transform.position  = v1;
				bounceSpeed = bounceForce;
			}else {
				counterToReset += deltaTime;
				if(counterToReset > timeToReset) {
					Reset ();	
				} 
			}
		} else {
			transform.position= newPos;
			
			if(Shadow != null) {
				Shadow.SetActive(true);
			
				Shadow.transform.position = v2;
				
				// The scale is 1 + distance/movDistance: 1 at v1, 1.5 halfway, close to 2 on
				// arrival.
				float shadowScale = 1f - (distance/movDistance);
				Shadow.transform.localScale = new Vector3(2f - shadowScale,2f - shadowScale,2f - shadowScale); 				}
		}
		
	}
	
	public void Reset() {
		counterToReset = 0;
		hit = false;
		transform.position = v1;
		
		GetComponent<Collider>().enabled = true;
		enabled = true;
		
		// Reset turns the collider and the component back on, but the object stays inactive until
		// it is activated again.
		this.gameObject.SetActive(false); 
		stuck = false;
		
		if(Shadow != null) {
			Shadow.gameObject.SetActive(false);
		}
	}
	
	public void FinishHit() {
		Reset();
	}
	
	public void Hit() {
		hit = true;
		GetComponent<Collider>().enabled = false;
		// Disabling the component stops Update, so the obstacle stays where it was hit.
		enabled = false;
		
		if(Shadow != null) {
			Shadow.gameObject.SetActive(false);
			GameObject go =  new GameObject("flickerEffect");
			FlickerObject fo = go.AddComponent<FlickerObject>();
			fo.target = Shadow ;
		}
		
		GameObject flickerObject =  new GameObject("flickerEffect");
		FlickerObject flicker = flickerObject.AddComponent<FlickerObject>();
		flicker.target = gameObject ;
	}
	
	public void HitObstacle() {
		// This expression is always -3 whatever timeToReset is, so with the default timeToReset of
		// 3 the stuck wait lasts 6 seconds before Reset.
		counterToReset = (timeToReset + (3f - timeToReset)) * -1;
		stuck = true;
	}
	
	void OnTriggerEnter(Collider other) {
		// Tags belong to the GameObject, so this tests the entering object's tag.
		if(other.GetComponent<Collider>().CompareTag("Obstacle"))  {
			HitObstacle();
		}
	}
}
