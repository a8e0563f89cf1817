using UnityEngine;


public class ForceIO : MonoBehaviour 
{
	public ForceIO()
	{
	}

	public void ForceSave()
	{
		Singleton<GlobalInformation>.instance.SaveMyValues();
	}
	

	// Use this for initialization
	void Start () 
	{
		// Saved values are loaded at Start. ForceSave writes them back on demand.
		Singleton<GlobalInformation>.instance.LoadMyValues();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
