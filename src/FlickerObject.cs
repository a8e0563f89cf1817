/*
 * Blinks every renderer under the target on and off every maxTime seconds for duration seconds,
 * then leaves them shown and destroys its own object.
 */
using UnityEngine;

public class FlickerObject : MonoBehaviour {
	public GameObject target;
	//How long the target blinks
	public float duration = 2.0f;
	//Time between two blinks
	public float maxTime = 0.1f;

	private Renderer[] renderers;
	private float time;
	private float blinkTime;
	private bool shown = true;

	void Start() {
		// Renderers are gathered once here, so ones added to the target later are not blinked.
		renderers = target.GetComponentsInChildren<Renderer>();
	}

	void Update() {
		time += Time.deltaTime;
		blinkTime += Time.deltaTime;
		// With the defaults, roughly 20 toggles happen over 2 seconds; ShowTarget runs first so
		// the target is not left hidden.
		if (time >= duration) {
			ShowTarget();
			Destroy(gameObject);
		} else if (blinkTime >= maxTime) {
			blinkTime = 0;
			SetShown(!shown);
		}
	}

	private void SetShown(bool show) {
		shown = show;
		for (int i = 0; i < renderers.Length; i++)
			renderers[i].enabled = show;
	}

	public void ShowTarget() {
		SetShown(true);
	}
}
