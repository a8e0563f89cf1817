// Stand-in for Unity's standard image effects: the glow camera effect, only switched on and off (nothing is drawn here).
using UnityEngine;

public class GlowEffect : MonoBehaviour {
}
