/*
 * Drives the Facebook prompt buttons and the remembered "useFacebook" choice. Start finds the
 * manager by the GameObject name "FacebookManager". It logs in automatically unless the stored
 * choice is 0; on the first run it stores 1 and logs in.
 */
using UnityEngine;

public class FacebookBtnCtl : MonoBehaviour {
    
    public FacebookRequestDialogCtl fbRequestDialog;
    
    /// <summary>
    /// This is assigned only in Start, so fbAuto and fbBtnProceed need Start to have run first.
    /// </summary>
    FacebookManager fbManager;

    public void fbBtnPressed()
    {
        fbRequestDialog.gameObject.SetActive(true);
    }

    public void fbAuto()
    {
        fbManager.Login();
    }

    public void fbBtnProceed()
    {
            PlayerPrefs.SetInt("useFacebook", 1);
            fbRequestDialog.gameObject.SetActive(false);
            fbManager.PostAchievement();
    }

    public void fbBtnCancel()
    {
            PlayerPrefs.SetInt("useFacebook", 1);
            fbRequestDialog.gameObject.SetActive(false);
    }
    /// <summary>
    /// Storing 0 is the only path that stops later Starts from logging in automatically.
    /// </summary>
    public void fbBtnNever()
    {
            PlayerPrefs.SetInt("useFacebook", 0);
            fbRequestDialog.gameObject.SetActive(false);
    }

    void Awake()
    {
        
    }

    void Start()
    {
        fbManager = GameObject.Find("FacebookManager").GetComponent<FacebookManager>();

        if (!PlayerPrefs.HasKey("useFacebook")) {
            PlayerPrefs.SetInt("useFacebook", 1);
            fbAuto();
        }else {
            if (PlayerPrefs.GetInt("useFacebook") == 1) {
                fbAuto();
            }
        }
    }
}
