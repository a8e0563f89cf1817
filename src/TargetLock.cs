using UnityEngine;

public class TargetLock : MonoBehaviour {
	//Degrees per second the lock marker spins while a projectile homes in
	public float spinSpeed = 180.0f;

	public void Activate() {
		gameObject.SetActive(true);
		GUILogic.Instance.ShowTargeting();
	}

	public void Deactivate() {
		gameObject.SetActive(false);
		GUILogic.Instance.HideTargeting();
	}

	public void Step(float dt) {
		transform.Rotate(Vector3.up, spinSpeed * dt);
	}
}
