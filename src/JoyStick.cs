/*
 * Moves this UI element through a fixed sequence: StartCounter schedules eight moves half a second
 * apart from 0.2 s, alternating left, center, right, center twice, each setting the
 * RectTransform's anchored position at y -30.
 */
using UnityEngine;

public class JoyStick : Singleton<JoyStick>
{
	private Vector3 pos;
	
	public float numOfAnimationForMiddleStick;
	private void Start ()
	{
	}
	
	public float cur;
	public void StartCounter(){
		cur = 0.2f;
		 // Invoke looks methods up by name, so renaming left, center or right silently stops the
		 // moves.
		 Invoke("left",cur);
		 Invoke("center",cur + 0.5f);
		 Invoke("right",cur + 1.0f);
		 Invoke("center",cur + 1.5f);
		 Invoke("left",cur + 2.0f);
		 Invoke("center",cur + 2.5f);
		 Invoke("right",cur + 3.0f);
		 Invoke("center",cur + 3.5f);
	}
	
	private void left(){
		pos.x = -18.0f;
		pos.y = -30.0f;
		pos.z = 0;
		gameObject.GetComponent<RectTransform>().anchoredPosition = pos;
	}
	private void center(){
		pos.x = 0.0f;
		pos.y = -30.0f;
		pos.z = 0;
		gameObject.GetComponent<RectTransform>().anchoredPosition = pos;
	}
	private void right(){
		pos.x = 18.0f;
		pos.y = -30.0f;
		pos.z = 0;
		gameObject.GetComponent<RectTransform>().anchoredPosition = pos;
	}
	
	
}
