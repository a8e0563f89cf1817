using UnityEngine;

/// <summary>
/// A collectable bomb pickup
/// </summary>
public class BombPickup : Collectable
{
    /// <summary>
    /// Prefab field; nothing in this class reads it.
    /// </summary>
    public GameObject bombPrefab;

    /// <summary>
    /// This sets the pickup as collected, locally or for everyone in an online match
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
	/// Online, the owner's Collect sends this with AllViaServer, so every client, the sender
	/// included, spawns the particle and hides the pickup.
	/// </summary>
	[PunRPC]
	void CollectedLogic()
	{
		if(onCollectParticle)
		{
			
			GameObject g = Instantiate(onCollectParticle) as GameObject;
			g.transform.position = transform.position;
			Destroy(g, onCollectParticleTimer);
		}
		
		
		Collected();
	}

    /// <summary>
    /// deactivates the object and schedules its respawn
    /// </summary>
    public void Collected()
	{
		gameObject.SetActive (false);
		// A respawn time of zero or less leaves the pickup hidden for good.
		if(timeToRespawn >0)
			Invoke("Reset", timeToRespawn);
	}
	
	/// <summary>
	/// Resets this object for respawning
	/// </summary>
	public void Reset()
	{
		// Restores the pose recorded in Awake before showing the pickup again.
		collecting = false;
		collectTime = 0;
		transform.position = startPos;
		transform.rotation = startRot;
		gameObject.SetActive (true);
	}
		
}
