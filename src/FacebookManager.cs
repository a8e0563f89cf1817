/*
 * Handles the Facebook login and posts queued achievements to the feed one at a time.
 * PostAchievement logs in first when needed, and the login callback calls it again. Each finished
 * post removes the first queued entry and starts the next, until the queue is empty. Start keeps
 * this object alive across scene loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class FacebookManager : MonoBehaviour {
    public string fbLinkUrl;
    public string fbLinkName;
    public string fbLinkCaption;
    public string fbLinkDescription;
    public string fbPicture;
    
    /// <summary>
    /// These are joined by GetScopes into the scope string passed to FB.Login.
    /// </summary>
    public List<string> permissions = new List<string>();
    private FBResult loginResult;

    /// <summary>
    /// This is a FIFO queue: index 0 is the achievement being posted, and it is removed only in
    /// OnPostAchievement.
    /// </summary>
    public List<string> achievementList = new List<string>();

    public void AddAchievement(string achievementText){
        achievementList.Add(achievementText);
    }

    /// <summary>
    /// Unlike LoginAndPostAchievement, this skips FB.Login when a session already exists and only
    /// logs that fact.
    /// </summary>
    public void Login()
    {
        if (!FB.IsLoggedIn) {
            FB.Login (GetScopes(), LoginCallback);
        }
        else {// Already logged in
            OnScreenConsole.g.Write("Already logged in to Facebook");
            Debug.Log("Already logged in to Facebook");
        }
    }

    public void LoginAndPostAchievement()
    {
        FB.Login(GetScopes(), LoginAndPostAchievementCallback);
    }

    /// <summary>
    /// When logged out, the post is deferred to the login callback. If that login fails, the queue
    /// stays as it is and nothing is posted.
    /// </summary>
    public void PostAchievement()
    {
        if (!FB.IsLoggedIn) {
            LoginAndPostAchievement();
        }
        else {
            // An empty queue ends the chain of posts started by OnPostAchievement.
            if (achievementList.Count == 0) { return; }

            string link = fbLinkUrl;
            // Only the first queued achievement goes into the description. The rest wait for the
            // callback.
            FB.Feed
                            (
                toId: ""
                ,link: link
                ,linkName:	fbLinkName
                ,linkCaption: fbLinkCaption
                ,linkDescription: "I just achieved " + achievementList[0] + " playing Beasty Kart"
                ,picture: fbPicture
                ,mediaSource: ""
                ,actionName: ""
                ,actionLink: ""
                ,reference: ""
                ,properties: null
                ,callback: OnPostAchievement
                            );
        }
    }

    /// <summary>
    /// Joins the permissions with commas and drops the trailing comma. For example, ["a","b"]
    /// becomes "a,b," and then "a,b". An empty list gives an empty string.
    /// </summary>
    public string GetScopes()
    {
        string result = string.Empty;
    
        foreach (string p in permissions) {
            result += p + ",";
        }
        if (result.Length > 0) {
            result = result.Substring (0, result.Length - 1);
        }
        return result;
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Awake()
    {
    }

    private void InitCallback()
    {
        if (FB.IsInitialized) {
            OnScreenConsole.g.Write("Facebook SDK is initialized");
            Debug.Log("Facebook SDK is initialized");
            FB.ActivateApp();
        }else{
            OnScreenConsole.g.Write("Failed to Initialize the Facebook SDK");
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void LoginCallback(FBResult result){
        this.loginResult = result;
        if (FB.IsLoggedIn) {
            OnScreenConsole.g.Write("Successfully logged into Facebook");
            Debug.Log("Successfully logged into Facebook");
            OnLoggedIn ();
        }else{
            OnScreenConsole.g.Write("Failed to log into Facebook");
            Debug.Log("Failed to log into Facebook");
        }
    }

    /// <summary>
    /// On success, login continues into PostAchievement. On failure, it only logs.
    /// </summary>
    private void LoginAndPostAchievementCallback(FBResult result){
        this.loginResult = result;
        if (FB.IsLoggedIn) {
            OnScreenConsole.g.Write("Successfully logged into Facebook");
            Debug.Log("Successfully logged into Facebook");
            OnLoggedInToPostAchievement ();
        }else{
            OnScreenConsole.g.Write("Failed to log into Facebook");
            Debug.Log("Failed to log into Facebook");
        }
    }

    private void OnLoggedIn()
    {
        Debug.Log ("Logged in. ID: " + FB.UserId);
    }

    private void OnLoggedInToPostAchievement()
    {
        Debug.Log ("Logged in. ID: " + FB.UserId);
        PostAchievement();
    }

    /// <summary>
    /// Removes the entry just posted, whatever the result was, then recurses to post the next one.
    /// This is how the whole queue drains.
    /// </summary>
    private void OnPostAchievement(FBResult result)
    {
        Debug.Log ("Achievement Post Result: " + result.ToString());
        achievementList.RemoveAt(0);
        PostAchievement();
    }

    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown) {
            // Pause the game - we want to stop the game
            Time.timeScale = 0 ;
        }else{
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }
}
