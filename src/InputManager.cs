/*
 * Turns single-pointer mouse or touch input into one pending gesture and a set of drag flags.
 * FixedUpdate calls GetInput on each physics tick unless the game is paused. GetInput finds button
 * edges by comparing mouseLast with mouseCurrent, marks a drag once the pointer moves 20 pixels,
 * samples the drag path into touchList, and writes a press, swipe, release or tilt result into
 * gestureLast. GetGesture hands that result out and clears it, so a caller sees each gesture once.
 * EvaluateTouchList analyses the sampled path for circular motion, and ResetGame returns all of
 * this state to its starting values.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputManager : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so the last InputManager to wake is the one other code reaches.
	/// </summary>
	public static InputManager instance;
	
	// Internals
	public int mouseX = 0;
	public int mouseY = 0;
	
	/// <summary>
	/// Button state from the previous tick and this tick; isMouseDown and isMouseUp read the press
	/// and release edges from this pair.
	/// </summary>
	protected bool mouseLast = false;
	protected bool mouseCurrent = false;
	
	protected bool mouseDrag = false;
	protected bool mouseDragSmooth = false;
	protected int mouseBeginDragX;
	protected int mouseBeginDragY;
	protected float mouseDownTime;
	
	/// <summary>
	/// Divisors for the swipe thresholds. On a 1920x1080 screen a swipe needs 1080/30 = 36 pixels
	/// vertically or 1920/40 = 48 pixels horizontally.
	/// </summary>
	protected float sensitivityX = 40.0f;
	protected float sensitivityY = 30.0f;
	
	public bool swipeGestureDetector = false;
	public bool crouchMode = false;
	
	public bool debugTouches = false;
	public Texture debugTouchTexture;
	
	protected float gestureSampler = 0.0f;
	protected Vector2 touchCenter = Vector2.zero;
	protected Vector2 touchFar = Vector2.zero;
	
	protected bool matchCircle = false;
	protected bool matchHalfCircle = false;
	protected bool matchHalfCircleFrontBack = false;
	protected int cw = 0;
	protected int ccw = 0;
	protected int swaps = 0;
	protected float dragDistance = 0.0f;
	protected float gestureTime = 0;
	/// <summary>
	/// Time of the last recognised swipe up, compared with mouseDownTime to detect a double swipe.
	/// The starting value of -1 means the first swipe up can never count as a double.
	/// </summary>
	protected float swipeUpTime = -1.0f;
	
	public bool accelerometerSource = false;
	
	public bool dPausedState = false;
	
	public enum InputGesture
	{
		GESTURE_NONE = 0,
		GESTURE_SWIPE_LEFT = 1,
		GESTURE_SWIPE_RIGHT = 2,
		GESTURE_SWIPE_UP = 3,
		GESTURE_SWIPE_DOWN = 4,
		GESTURE_TOUCH_PRESS = 5,
		GESTURE_TOUCH_RELEASE = 6,
		GESTURE_TOUCH_TAP_TRIPLE = 7,
		GESTURE_SWIPE_DOUBLE_UP = 8,
	};
	
	public InputGesture gestureLast;
		
	private List<Vector2> touchList = new List<Vector2>();
	
	// Use this for initialization
	void Awake()
	{
		instance = this;
		// Swipe detection is switched on here whatever value the inspector holds.
		swipeGestureDetector = true;
		InitAccelerometerSource();
	}
	
	void FixedUpdate () 
	{
		// Time.deltaTime read inside FixedUpdate gives the fixed step, so gesture timing and
		// sampling advance per physics tick.
		if(GameLogic.Instance.IsPaused() || dPausedState) return;
		
		GetInput(Time.deltaTime);
	}
	
	public void InitAccelerometerSource()
	{
		// The preference is stored only as the presence of the key; its value is never read.
		if (PlayerPrefs.HasKey("Accelerometer")) accelerometerSource = true;
		else accelerometerSource = false;
	}
	
	public void AccelerometerSource(bool state)
	{
		// The empty string is just a value to write. Turning the option off deletes the key.
		if (state)
			PlayerPrefs.SetString("Accelerometer", string.Empty);
		else
			if (PlayerPrefs.HasKey("Accelerometer")) PlayerPrefs.DeleteKey("Accelerometer");
		
		accelerometerSource = state;
	}
	
	public void ResetGame()
	{
		mouseLast = false;
		mouseCurrent = false;
		
		mouseDrag = false;
		mouseDragSmooth = false;
		mouseBeginDragX = 0;
		mouseBeginDragY = 0;
		mouseDownTime = 0.0f;
		
		crouchMode = false;
		
		gestureSampler = 0.0f;
		touchCenter = Vector2.zero;
		touchFar = Vector2.zero;
		
		matchCircle = false;
		matchHalfCircle = false;
		matchHalfCircleFrontBack = false;
		cw = 0;
		ccw = 0;
		swaps = 0;
		dragDistance = 0.0f;
		gestureTime = 0.0f;
		
		touchList.Clear();
	}
	
	/// <summary>
	/// Consumes the pending gesture. If a swipe is read while the button is still held, the drag
	/// anchor moves to the current pointer, so the next swipe in the same hold is measured from
	/// here. The "SWIPE" match covers all five swipe names, including double up.
	/// </summary>
	public InputGesture GetGesture()
	{
		InputGesture result = gestureLast;
		if(mouseCurrent && gestureLast.ToString().Contains("SWIPE")) {
			ResetMouseBeginDrag();
		}
		gestureLast = InputGesture.GESTURE_NONE;
		return result;
	}
	
	/// <summary>
	/// Averages the sampled points into touchCenter. It then walks each step i to i+1 and takes the
	/// sign of the step against the direction perpendicular to the radius from the centre. The
	/// average divides by the point count, so touchList must hold points.
	/// </summary>
	public void EvaluateTouchList()
	{
		int count = 0;
		foreach(Vector2 point in touchList) {
			if(count == 0) {
				touchCenter = point;
			} else {
				touchCenter += point;
			}
			count++;
		}
		touchCenter /= count;
		
		matchCircle = true;
		matchHalfCircle = false;
		cw = 0;
		ccw = 0;
		swaps = 0;
		float lastCross = 0;
		float lastSign = 0;
		float farDistance = 0;
		dragDistance = 0.0f;
		// touchFar is the point farthest from the first sample. The loop stops one short, so only
		// start points of steps are candidates.
		for(int i = 0; i < touchList.Count-1; i++) {
			float dist = Vector2.Distance(touchList[0], touchList[i]);
			if( dist > farDistance) {
				touchFar = touchList[i];
				farDistance = dist;
			}
			
			Vector2 n = touchList[i] - touchCenter;
			n.Normalize();
			Vector2 left = new Vector2(n.y, -n.x);
			
			Vector2 move = touchList[i+1]-touchList[i];
			// Sums squared step lengths, not plain lengths.
			dragDistance += Vector2.SqrMagnitude(move);
			move.Normalize();

			float dot = left.x * move.x + left.y * move.y;
			// Mathf.Sign returns 1 for zero, so a zero dot product counts toward ccw.
			float moveSign = Mathf.Sign(dot);
			
			// Deals with sign fluctuations, exlude zero because we need to record initial direction
			if(i == 0) {
				lastCross = moveSign;
				lastSign = moveSign;
			}
			else if ((dot != 0) && (moveSign != lastCross)) {
				matchCircle = false;
			}
			
			if(moveSign != lastSign) {
				swaps++;
			}
			
			if(moveSign < 0) {
				cw++;
			} else {
				ccw++;
			}
			
			lastSign = moveSign;
		}
	}
	
	public void ResetMouseBeginDrag()
	{
		mouseBeginDragX = (int)Input.mousePosition.x;
		mouseBeginDragY = (int)Input.mousePosition.y;
	}
	
	public void GetInput(float dt)
	{
		// With more than one touch the whole tick is skipped, so the edge state is not updated.
		if(Input.touchCount > 1)
		{
			return;
		}
		
		// The old state must be copied before the new read, or isMouseDown and isMouseUp would
		// never see an edge.
		mouseLast = mouseCurrent;
		mouseCurrent = Input.GetMouseButton(0);
		
		// A new press sets the anchor for swipe and drag distances and starts an empty path.
		if(isMouseDown()) {
			mouseDownTime = Time.realtimeSinceStartup;
			gestureTime = 0.0f;
			mouseBeginDragX = (int)Input.mousePosition.x;
			mouseBeginDragY = (int)Input.mousePosition.y;
			mouseDrag = false;
			touchList.Clear();
		}
		
		if(mouseCurrent) {
			gestureTime += dt;
			if(mouseDrag == false) {
				// Until a drag starts, every held tick rewrites the pending gesture as a press.
				gestureLast = InputGesture.GESTURE_TOUCH_PRESS;
			} else {
				// Touch gesture sampler
				gestureSampler += dt;
				// Takes one sample per 1/15 s of held drag time. With a 0.02 s step, the total
				// reaches 0.08 on the fourth tick, so one point is taken and 0.0133 carries over.
				// The y value is flipped so it counts from the top. A point is kept only if it
				// lies more than 25 pixels from the last kept point.
				while(gestureSampler > (1.0f/15.0f))
				{
					Vector2 point = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
					if(touchList.Count == 0) {
						touchList.Add(point);
					} else {
						if(Vector3.Distance(point, touchList[touchList.Count-1]) > 25.0f) {
							touchList.Add(point);
						}
					}
					
					gestureSampler -= 1.0f/15.0f;
				}
				
				if(swipeGestureDetector)
				{
					mouseX = (int)Input.mousePosition.x;
					mouseY = (int)Input.mousePosition.y;
					
					int dX = (mouseX - mouseBeginDragX);
					int dY = (mouseY - mouseBeginDragY);

					// Vertical is tested first and horizontal second, so when both thresholds are
					// passed the left or right result overwrites the up or down one.
					if(Mathf.Abs(dY) > Screen.height/sensitivityY) {
						if(dY < 0) {
							gestureLast = InputGesture.GESTURE_SWIPE_DOWN;				
						} else if(mouseDownTime > swipeUpTime && mouseDownTime - swipeUpTime < 0.5f) {
							gestureLast = InputGesture.GESTURE_SWIPE_DOUBLE_UP;
							swipeUpTime = Time.realtimeSinceStartup;
						} else {
							gestureLast = InputGesture.GESTURE_SWIPE_UP;				
							swipeUpTime = Time.realtimeSinceStartup;
						}
					}
					
					if(Mathf.Abs(dX) > Screen.width/sensitivityX) {
						if(dX < 0) {
							gestureLast = InputGesture.GESTURE_SWIPE_LEFT;				
						} else {
							gestureLast = InputGesture.GESTURE_SWIPE_RIGHT;				
						}
					}
				}
			}
		}
		
		if(isMouseUp()) {
			gestureLast = InputGesture.GESTURE_TOUCH_RELEASE;		
			// The method is called by name 0.1 s later, so renaming SetBoostSoundNone breaks this
			// call without any compile error.
			Invoke("SetBoostSoundNone",0.1f);
			mouseDrag = false;
			mouseDragSmooth = false;
		}
		
		mouseX = (int)Input.mousePosition.x;
		mouseY = (int)Input.mousePosition.y;
		
		// This runs after the gesture block, so a drag first detected here starts sampling and
		// swiping on the next tick. For example, dX 12 and dY 16 give a distance of exactly 20,
		// which does not start a drag.
		if(mouseCurrent && !mouseDrag)
		{
			mouseDragSmooth = true;
			int dX = (mouseX - mouseBeginDragX);
			int dY = (mouseY - mouseBeginDragY);

			float dist = (dX*dX) + (dY*dY);
			if(Mathf.Sqrt(dist) > 20.0f) {
				mouseDrag = true;
			}
		}
		
		// Tilt is used only when no other gesture is pending. An x acceleration beyond ±0.2 reads
		// as a swipe right or left.
		if( (accelerometerSource) && (gestureLast == InputGesture.GESTURE_NONE) )
		{
			float inputAcceleration = Input.acceleration.x;
		
			if( inputAcceleration > 0.2f ) {
				gestureLast = InputGesture.GESTURE_SWIPE_RIGHT;
			} else
			if( inputAcceleration < -0.2f ) {
				gestureLast = InputGesture.GESTURE_SWIPE_LEFT;
			}
		}
	}
	
	public void SetBoostSoundNone()
	{
		GameLogic.Instance.ThePlayer.soundController.currentBoostSound = Sounds.None;
	}
	
	
	public bool isMouseUp()
	{
		if(mouseLast && !mouseCurrent)  {
			return true;
		} else {
			return false;
		}
	}
	
	public bool isMouseDown()
	{
		return !mouseLast && mouseCurrent;
	}
	
	public bool isMouseDragged()
	{
		return mouseDrag;
	}
	
	public bool isMouseDraggedSmooth()
	{
		return mouseDragSmooth;
	}
}
