/*
 * When the prefab is set and the vfx option is on, spawns a copy parented to the main camera so it
 * follows the view, and stores it in GameLogic.sceneParticles.
 */
using UnityEngine;

public class ParticlesOnCamera : MonoBehaviour 
{
	public GameObject particles;
	
	void Start () 
	{
		if (particles!=null && Singleton<GlobalInformation>.instance.TheOptions.vfx)
		{
			GameObject go = Instantiate(particles) as GameObject;
			go.transform.SetParent(Camera.main.transform);
			GameLogic.Instance.sceneParticles = go;
		}
	}
}
