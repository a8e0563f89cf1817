/*
 * Hides its GameObject when Deactivate is called; nothing in this class shows it again.
 */
using UnityEngine;

public class TutorialArrowController : MonoBehaviour {

	public void Deactivate() {
		gameObject.SetActive(false);
	}
}
