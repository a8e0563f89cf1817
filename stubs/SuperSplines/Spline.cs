// Stand-in for the SuperSplines asset-store package: a spline through its nodes, piecewise linear, parameter t 0..1 along the arc length.
using System.Collections.Generic;
using UnityEngine;

public class Spline : MonoBehaviour {
	public List<SplineNode> splineNodesArray = new List<SplineNode>();

	// arc length from the first node to each node, worked out at each call so nodes set or moved later count
	float[] Distances() {
		float[] d = new float[splineNodesArray.Count];
		for (int i = 1; i < d.Length; i++)
			d[i] = d[i - 1] + Vector3.Distance(splineNodesArray[i - 1].Position, splineNodesArray[i].Position);
		return d;
	}

	public float Length {
		get { float[] d = Distances(); return d.Length == 0 ? 0f : d[d.Length - 1]; }
	}

	public float ConvertDistanceToNormalizedParameter(float distance) {
		float length = Length;
		return length > 0f ? Mathf.Clamp01(distance / length) : 0f;
	}

	public float ConvertNormalizedParameterToDistance(float param) {
		return Mathf.Clamp01(param) * Length;
	}

	// segment i holding parameter t, and how far along it (0..1)
	int Segment(float[] d, float t, out float along) {
		float distance = Mathf.Clamp01(t) * d[d.Length - 1];
		int i = 0;
		while (i < d.Length - 2 && d[i + 1] < distance)
			i++;
		float segment = d[i + 1] - d[i];
		along = segment > 0f ? (distance - d[i]) / segment : 0f;
		return i;
	}

	public Vector3 GetPositionOnSpline(float param) {
		if (splineNodesArray.Count == 0)
			return transform.position;
		if (splineNodesArray.Count == 1)
			return splineNodesArray[0].Position;
		float along;
		int i = Segment(Distances(), param, out along);
		Vector3 a = splineNodesArray[i].Position;
		return a + (splineNodesArray[i + 1].Position - a) * along;
	}

	public Vector3 GetTangentToSpline(float param) {
		if (splineNodesArray.Count < 2)
			return Vector3.zero;
		float along;
		int i = Segment(Distances(), param, out along);
		return (splineNodesArray[i + 1].Position - splineNodesArray[i].Position).normalized;
	}

	// exact closest point on the polyline within [start, end]; iterations and step are not needed for straight pieces
	public float GetClosestPointParam(Vector3 point, int iterations, float start, float end, float step) {
		float[] d = Distances();
		if (d.Length < 2 || d[d.Length - 1] <= 0f)
			return start;
		float length = d[d.Length - 1];
		float best = start;
		float bestDistance = float.MaxValue;
		for (int i = 0; i < d.Length - 1; i++) {
			Vector3 a = splineNodesArray[i].Position;
			Vector3 ab = splineNodesArray[i + 1].Position - a;
			float segment = d[i + 1] - d[i];
			float along = segment > 0f ? Mathf.Clamp01(Vector3.Dot(point - a, ab) / (segment * segment)) : 0f;
			float t = Mathf.Clamp((d[i] + along * segment) / length, start, end);
			float distance = Vector3.Distance(GetPositionOnSpline(t), point);
			if (distance < bestDistance) {
				bestDistance = distance;
				best = t;
			}
		}
		return best;
	}
}
