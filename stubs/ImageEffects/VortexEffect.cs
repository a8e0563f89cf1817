// Stand-in for Unity's standard image effects: the vortex camera effect, holding only its settings (nothing is drawn here).
using UnityEngine;

public class VortexEffect : MonoBehaviour {
	public float angle;
	public Vector2 center;
}
