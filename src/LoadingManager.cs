/*
 * Loads the scene named by the "LoadingLevel" preference asynchronously. A coroutine copies the
 * operation's progress into an integer percentage each frame, and Update shows that percentage as
 * the fill amount of the button's image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LoadingManager : MonoBehaviour
{
    private int progress = 0;
    public GUIStyle skin;
    public Button button;
    private float fillAmount;

    // Use this for initialization
    void Start()
    {
        progress = 0;


        OnScreenConsole.g.Write("LoadingManager: Start - Level - " + PlayerPrefs.GetString("LoadingLevel"));

        AsyncOperation async = Application.LoadLevelAsync(PlayerPrefs.GetString("LoadingLevel"));
        StartCoroutine(LoadLevelAsync(async));

        // Scales the font against a 1024-pixel-wide reference, so a screen 2048 wide doubles the
        // size.
        float scale = Screen.width / 1024f;
        skin.fontSize = (int)(skin.fontSize * scale);

        Resources.UnloadUnusedAssets();
    }

    IEnumerator LoadLevelAsync(AsyncOperation async)
    {
        while (!async.isDone)
        {
            // Progress is truncated to a whole percent; for example, 0.456 becomes 45 and a fill
            // of 0.45.
            progress = (int)(async.progress * 100);
            fillAmount = progress * 0.01f;
            yield return null;
        }
    }

    // Update is called once per frame
    void Update()
    {
        button.image.fillAmount = progress * 0.01f;

    }
}
