/*
 * Caches the Text component in Awake and fills it with the localized string for key; calling
 * Localize again refreshes it.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class TranslateText : MonoBehaviour
{
    private Text text;

    public string key;

    void Awake()
    {
        text = gameObject.GetComponent<Text>();
        Localize();
    }

    public void Localize()
    {
        text.text = LanguageManager.Instance.GetTextValue(key);
    }
}
