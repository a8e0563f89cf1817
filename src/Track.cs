/*
 * Holds a track's three lane splines and a map of which spline each kart or obstacle rides, kept
 * by MountOnSpline and DismountFromSpline. Queries count only riders whose objects still exist and
 * are active: IsAreaFree checks a range of normalized parameters, and GetClosestCharAhead and
 * GetClosestCharBehind find the nearest kart on a spline. Positions come from
 * CharacterLogic.MySplinePos or, failing that, ObstacleAI.position, converted to normalized
 * parameters.
 */
using UnityEngine;
using System.Collections.Generic;

public class Track : MonoBehaviour {
	public Spline mainTrackLeft;
	public Spline mainTrackCenter;
	public Spline mainTrackRight;

	//Which spline each kart and obstacle on this track rides
	private Dictionary<GameObject, Spline> riders = new Dictionary<GameObject, Spline>();

	public void MountOnSpline(Spline spline, GameObject rider) {
		// Assigning by key moves a rider already on another spline instead of adding it twice.
		riders[rider] = spline;
	}

	public void DismountFromSpline(Spline spline, GameObject rider) {
		Spline current;
		// A rider is removed only if it still rides that spline, so a late dismount after a lane
		// change leaves the new mount alone.
		if (riders.TryGetValue(rider, out current) && current == spline)
			riders.Remove(rider);
	}

	public bool DoesTrackContainSpline(Spline spline) {
		return spline == mainTrackLeft || spline == mainTrackCenter || spline == mainTrackRight;
	}

	public float ConvertParamToDifferentSpline(Spline from, Spline to, float t, Vector3 position) {
		// Searches the target spline only within 0.1 of t each way, clamped to 0..1: t 0.05
		// searches 0 to 0.15.
		return to.GetClosestPointParam(position, 6, Mathf.Clamp01(t - 0.1f), Mathf.Clamp01(t + 0.1f), 0.01f);
	}

	//Normalized parameter of a kart or obstacle on the spline it rides
	private float ParamOf(Spline spline, GameObject rider) {
		CharacterLogic character = rider.GetComponent<CharacterLogic>();
		if (character != null)
			return spline.ConvertDistanceToNormalizedParameter(character.MySplinePos);
		return spline.ConvertDistanceToNormalizedParameter(rider.GetComponent<ObstacleAI>().position);
	}

	private List<GameObject> RidersOn(Spline spline) {
		List<GameObject> list = new List<GameObject>();
		foreach (KeyValuePair<GameObject, Spline> rider in riders) {
			// Destroyed or inactive riders stay in the map but are skipped.
			if (rider.Value == spline && rider.Key != null && rider.Key.activeInHierarchy)
				list.Add(rider.Key);
		}
		return list;
	}

	public bool IsAreaFree(Spline spline, float min, float max) {
		foreach (GameObject rider in RidersOn(spline)) {
			float t = ParamOf(spline, rider);
			// Bounds are inclusive: a rider exactly at min or max makes the area taken.
			if (t >= min && t <= max)
				return false;
		}
		return true;
	}

	public PlayerLogic GetClosestCharAhead(Spline spline, float param) {
		return GetClosestChar(spline, param, 1f);
	}

	public PlayerLogic GetClosestCharBehind(Spline spline, float param) {
		return GetClosestChar(spline, param, -1f);
	}

	private PlayerLogic GetClosestChar(Spline spline, float param, float direction) {
		PlayerLogic closest = null;
		float best = float.MaxValue;
		foreach (GameObject rider in RidersOn(spline)) {
			PlayerLogic player = rider.GetComponent<PlayerLogic>();
			if (player == null)
				continue;
			// direction flips the sign so one loop serves both ways: a kart at 0.4 seen from 0.3
			// gives gap 0.1 ahead but -0.1 behind, and is skipped there; a kart exactly at param
			// has gap 0 and is never chosen.
			float gap = (ParamOf(spline, rider) - param) * direction;
			if (gap > 0 && gap < best) {
				best = gap;
				closest = player;
			}
		}
		return closest;
	}
}
