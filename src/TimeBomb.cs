/*
 * Countdown bomb that attaches to a MountCharacter, shows the seconds left on a child TextMesh and
 * explodes when its timer runs out. Mount parents it under the carrier, but if that carrier
 * already holds another bomb it blows up both. SwitchWith moves it to a new carrier after 0.2 s.
 * Explode and PrematureExplode both set blown, hide the mesh and destroy the object after half a
 * second. Only Explode hits the carrier and records achievements.
 */
using UnityEngine;

/// <summary>
/// This class is attached to the time bomb prefab.
/// </summary>
public class TimeBomb : MonoBehaviour {
    //Settings
    public float timeToBlow;
    public GameObject explosionEffect;
    public GameObject tickingEffect;
    public GameObject prematureEffect;
    public PlayerLogic creator;

    //Mounting runtime variables
    private MountCharacter player;
    private TextMesh number;
    private Renderer[] renderers;
	public bool blown;
	/// <summary>
	/// Set only when Explode runs with a carrier; HitPlayer returns it.
	/// </summary>
	private bool hadPlayerWhenBlown;

    /// <summary>
    /// Call when the bomb should stick to a player
    /// </summary>
    /// <param name="toMount">The player to stick into.</param>
    public void Mount(MountCharacter toMount) {
        this.player = toMount;
        Mount();
    }

    /// <summary>
    /// Refreshes the number every second from now on; the format "0" rounds, for example 2.6 shows
    /// 3.
    /// </summary>
    public void Start() {
        number = GetComponentInChildren<TextMesh>();
        renderers = GetComponentsInChildren<MeshRenderer>();
        InvokeRepeating("UpdateText", 0.0f, 1.0f);
    }

    /// <summary>
    /// Attach the bomb to the player.
    /// </summary>
    public void Mount() {
        // A second, different bomb on the same carrier makes both explode instead of stacking;
        // remounting the same bomb passes through.
        if (player.playerLogic.bombOnMe != null && player.playerLogic.bombOnMe!=this) {
            Explode();
            player.playerLogic.bombOnMe.Explode();
        } else {
            blown = false;
            // Reparenting keeps world pose by default, so the local pose is saved and restored to
            // keep the bomb's old local offset, rotation and scale under the new parent.
            Vector3 localPosition = transform.localPosition;
            Quaternion localRotation = transform.localRotation;
            Vector3 localScale = transform.localScale;
            transform.parent = player.transform;
            transform.localPosition = localPosition;
            transform.localRotation = localRotation;
            transform.localScale = localScale;

            player.MountBomb(this);
        }
    }

    public void SwitchWith(MountCharacter toMount) {
        player = toMount;
        // player changes at once, so an Explode during the 0.2 s delay hits the new carrier.
        Invoke("Mount", 0.2f);
    }

    private void Update() {
        // The timer keeps falling after blown is set; the blown check keeps Explode to a single
        // call from here.
        timeToBlow -= Time.deltaTime;
        if (timeToBlow < 0 && !blown) {
            Explode();
        }
    }

    public bool HitPlayer() {
        return hadPlayerWhenBlown;
    }

    /// <summary>
    /// Explode the bomb, attached to the player if there is one.
    /// </summary>
    public void Explode() {
        blown = true;

        // The carrier is hit, and the achievement checks compare the creator and the carrier
        // against the local player.
        if (this.player) {
			hadPlayerWhenBlown = true;
            player.characterLogic.GetHit();
        }

        if (player && creator == GameLogic.Instance.ThePlayer) {
            AchievmentManager.instance.AddAchievment(AchievmentType.HitWithBombBox);
        }

        if (player && player.playerLogic == GameLogic.Instance.ThePlayer) {
            AchievmentManager.instance.AddAchievment(AchievmentType.DamagedByBombBox);
        }

        // Effects swap only with the vfx option on; hiding and cleanup run either way.
        if (GlobalInformation.instance.TheOptions.vfx) {
            if (tickingEffect) {
                tickingEffect.SetActive(false);
            }
            if (prematureEffect) {
                prematureEffect.SetActive(false);
            }
            if (explosionEffect) {
                explosionEffect.SetActive(true);
            }
        }

        GetComponentInChildren<MeshRenderer>().enabled = false;

        // Unparenting keeps the remains from following the carrier, and CancelInvoke stops both
        // UpdateText and any Mount still pending from SwitchWith.
        gameObject.transform.parent = null;
        CancelInvoke();
        Destroy(this.gameObject, 0.5f);
    }

    /// <summary>
    /// Blows without hitting anyone or recording achievements, hides every renderer cached in
    /// Start, and stays parented.
    /// </summary>
    public void PrematureExplode() {
        blown = true;

        CancelInvoke();

        for (int i = 0; i < renderers.Length; i++) {
            renderers[i].enabled = false;
        }

        if (GlobalInformation.instance.TheOptions.vfx) {

            if (tickingEffect) {
                tickingEffect.SetActive(false);
            }

            if (prematureEffect) {
                prematureEffect.SetActive(true);
            }
        }

        Destroy(this.gameObject, 0.5f);
    }
    /// <summary>
    /// The TextMesh may be absent, hence the null check.
    /// </summary>
    public void UpdateText() {
        if (number != null) {
            number.text = timeToBlow.ToString("0");
        }
    }
}
