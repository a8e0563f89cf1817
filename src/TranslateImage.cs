/*
 * Replaces the Image's sprite with the localized texture for key, wrapped whole in a sprite with a
 * centred pivot; Localize can be called again to rebuild it.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class TranslateImage : MonoBehaviour
{
    private Image image;
    public string key;

    private void Start()
    {
        image = gameObject.GetComponent<Image>();
        Localize();
    }

    public void Localize()
    {
        Texture2D texture = LanguageManager.Instance.GetTexture(key) as Texture2D;
        image.sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }
}
