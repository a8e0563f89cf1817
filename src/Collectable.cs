using UnityEngine;

/// <summary>
/// Base class for objects that can be collected and respawn
/// </summary>
public class Collectable : MonoBehaviour
{
    /// <summary>
    /// Collectible kinds 
    /// </summary>
	public enum CollectableKind
	{
		COIN,
		PICKUP,
		BOMB,
		TIME
	}
	
	public CollectableKind collectableKind;
	
    public string achievementString;
	public float rotationSpeed;
	public float timeToRespawn;



	// Running variables
	protected bool collecting;
	protected float collectTime;
	protected Vector3 startPos;
	protected Quaternion startRot;
	protected Transform child;
	//paticle on collect
	public GameObject onCollectParticle;
	public float onCollectParticleTimer = 2;
	public PhotonView photonView;

	/// <summary>
	/// on awake simply get the objects set position and rotation nad the photonView component if its online
	/// </summary>
	public void Awake()
	{
		// This spawn pose is what Reset restores.
		startPos = transform.position;
		startRot = transform.rotation;
		
		// child is only set when a child exists, and otherwise stays null.
		if(transform!=null && transform.childCount > 0)
			child = transform.GetChild(0).transform;
			
			// This runs whether or not there is a child. photonView is null without a PhotonView,
			// and Collect dereferences it only in online matches.
			photonView = GetComponent<PhotonView>();
	}
	
    /// <summary>
    /// Collecting for collecting purpose
    /// </summary>
    /// <param name="t"></param>
	public void Collect(CharacterLogic t)
	{
        //if it is in with another player then dont run
        if (!Singleton<GlobalInformation>.instance.SinglePlayer && !photonView.isMine)
            return;

        //if it is single then do local
        if (Singleton<GlobalInformation>.instance.SinglePlayer)
            CollectedLogic();
        else
			photonView.RPC("CollectedLogic", PhotonTargets.AllViaServer);
	}
	/// <summary>
	/// Collected Logic for collecting  games logic
	/// </summary>
	[PunRPC]
	void CollectedLogic()
	{
		// In online play this runs on every client through the AllViaServer RPC. The particle is
		// optional and is destroyed after onCollectParticleTimer seconds, 2 by default.
		if(onCollectParticle)
		{
			
			GameObject g = Instantiate(onCollectParticle) as GameObject;
            g.transform.position = transform.position;
			Destroy(g, onCollectParticleTimer);
		}

			
		// Hiding happens after the particle is placed, because the particle takes this object's
		// position.
		Collected();
	}
	
    /// <summary>
    /// Collected game logic
    /// </summary>
	public void Collected()
	{
		gameObject.SetActive (false);
		// With zero or less, the object is never reactivated.
		if(timeToRespawn >0)
			Invoke("Reset", timeToRespawn);
	}
	
	/// <summary>
	/// Resets this object for respawning
	/// </summary>
	public void Reset()
	{
		// Clearing the collect state here lets a respawned object be collected again.
		collecting = false;
		collectTime = 0;
		transform.position = startPos;
		transform.rotation = startRot;
		gameObject.SetActive (true);
	}
		
}
