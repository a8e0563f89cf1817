using UnityEngine;

/// <summary>
/// FacebookBtnCtl only toggles this object's GameObject to show or hide the dialog.
/// </summary>
public class FacebookRequestDialogCtl : MonoBehaviour {

    public FacebookRequestDialogCtl()
    {

    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
