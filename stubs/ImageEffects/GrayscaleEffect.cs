// Stand-in for Unity's standard image effects: the grayscale camera effect, only switched on and off (nothing is drawn here).
using UnityEngine;

public class GrayscaleEffect : MonoBehaviour {
}
