// Stand-in for the SuperSplines asset-store package: a node of a spline, placed by its transform.
using UnityEngine;

public class SplineNode : MonoBehaviour {
	public Vector3 Position { get { return transform.position; } }
}
