/*
 * Drives a rider's kart: it times how long the kart has followed another kart on the same spline
 * within tailGateDistance, holds the time bomb mounted on it, and swaps in the chosen mount's
 * model and skin. Update resets the tail-gating timer whenever the kart has no spline or is
 * swapping lanes. Customize takes the character, mount and skin from GlobalInformation's current
 * selection or as arguments.
 */
using UnityEngine;

public class MountCharacter : PlayerBase {
	[System.Serializable]
	public class MountStats {
		public float maxSpeed = 30.0f;
		public float acceleration = 10.0f;
		//Top speed gained per second spent tail gating, as a part of maxSpeed
		public float tailGateModifier = 0.1f;
	}

	public MountStats BaseStats = new MountStats();
	//The kart model, holding the kart Animator
	public GameObject mesh;
	//How close behind another kart on the same lane counts as tail gating
	public float tailGateDistance = 10.0f;

	/// <summary>
	/// Seconds of unbroken tail gating; any frame out of range resets it to zero.
	/// </summary>
	private float timeTailGating;
	public float TimeTailGating { get { return timeTailGating; } }

	private TimeBomb bomb;

	public void MountBomb(TimeBomb toMount) {
		bomb = toMount;
	}

	public void ClearBomb() {
		// A bomb that has not yet blown explodes at once rather than being dropped silently.
		if (bomb != null && !bomb.blown)
			bomb.PrematureExplode();
		bomb = null;
	}

	void Update() {
		Spline spline = characterLogic.MySpline;
		if (spline == null || characterLogic.LaneSwapping) {
			timeTailGating = 0;
			return;
		}
		// GetClosestCharAhead wants a normalized parameter, so the distance along the spline is
		// converted first.
		PlayerLogic ahead = characterLogic.MyTrack.GetClosestCharAhead(spline, spline.ConvertDistanceToNormalizedParameter(characterLogic.MySplinePos));
		// The gap compares raw spline distances: with tailGateDistance 10, a kart at 105 behind
		// one at 112 has gap 7 and keeps counting.
		if (ahead != null && ahead.characterLogic.MySplinePos - characterLogic.MySplinePos < tailGateDistance)
			timeTailGating += Time.deltaTime;
		else
			timeTailGating = 0;
	}

	public void Customize() {
		GlobalInformation info = Singleton<GlobalInformation>.instance;
		Customize(info.SelectedCharacter, info.SelectedMount[info.SelectedCharacter], info.SelectedSkin[info.SelectedCharacter]);
	}

	public void Customize(int characterId, string mountId, string skinId) {
		Mount mount = Singleton<CustomizationManager>.instance.GetCharacter(characterId).GetMount(mountId);
		// Only a mount with its own prefab replaces the model; the new one takes the old mesh's
		// parent, local position and rotation before the old one is destroyed.
		if (mount.prefab != null) {
			GameObject newMesh = (GameObject)Instantiate(mount.prefab);
			newMesh.transform.parent = mesh.transform.parent;
			newMesh.transform.localPosition = mesh.transform.localPosition;
			newMesh.transform.localRotation = mesh.transform.localRotation;
			Destroy(mesh);
			mesh = newMesh;
		}
		Texture skin = mount.GetSkin(skinId).textureMap;
		// Reading material gives each renderer its own material instance, so the skin does not
		// change other karts sharing the asset.
		foreach (Renderer meshRenderer in mesh.GetComponentsInChildren<Renderer>())
			meshRenderer.material.mainTexture = skin;
		// The animation controller must point at the current model's Animator, as the old mesh may
		// have been destroyed.
		animationController.kartAnimator = mesh.GetComponentInChildren<Animator>();
	}
}
