/*
 * Draws editor gizmos for a track piece. Each named child spline that exists is drawn as a line
 * through its nodes, in its own colour, with an arrowhead at the last node.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackPiece : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void DrawArrow(List<SplineNode> nodes)
	{
		for(int i = 0; i < nodes.Count; i++)
		{
			// A list with one node draws nothing, because its only index is the last one and it
			// fails the i > 0 test.
			if (i != nodes.Count-1)
			{
				Gizmos.DrawLine( nodes[i].Position, nodes[i+1].Position);
			}
			else if (i > 0)
			{
				Vector3 arrowDirection = nodes[i].Position - nodes[i-1].Position;
				arrowDirection.Normalize();
				// Turning the last segment's unit direction by ±160° about the up axis gives two
				// backward barbs, e.g. +Z becomes about (0.34, 0, -0.94).
				Quaternion rotateQuat = Quaternion.AngleAxis(160, Vector3.up);
				Quaternion rotateBack = Quaternion.AngleAxis(-160, Vector3.up);

				Vector3 endPoint1 = rotateQuat * arrowDirection;
				Vector3 endPoint2 = rotateBack * arrowDirection;
				
				Gizmos.DrawLine (nodes[i].Position, nodes[i].Position + endPoint1);
				Gizmos.DrawLine (nodes[i].Position, nodes[i].Position + endPoint2);
			}
		}
	}

	void DrawSpline(string name, Color col)
	{
		Transform trans = transform.FindChild (name);
		if(trans == null)
			return;
		
		GameObject s = trans.gameObject;
		Spline spline = s.GetComponent<Spline>();
		Gizmos.color = col;
		DrawArrow(spline.splineNodesArray);
		Gizmos.color = Color.white;
	}
	
	void OnDrawGizmos()
	{
		DrawSpline ("Spline", Color.white);
		DrawSpline ("SplineL", Color.red);
		DrawSpline ("SplineC", Color.green);
		DrawSpline ("SplineR", Color.blue);
		DrawSpline ("Spline2L", Color.white);
		DrawSpline ("Spline2C", Color.white);
		DrawSpline ("Spline2R", Color.white);
	}
}
