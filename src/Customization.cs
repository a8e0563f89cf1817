/*
 * Unity components for customizations, each with an icon, texts, a cost and a list of string keys
 * it is unlocked for. Skin and sound subclasses add the assets they apply.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Customization : MonoBehaviour {

    public Sprite Icon;
    public string ID = "WrongWRONGWROOONNNGGGGGG";
    public string Title = "caca";
    public string Description = "Spare me pzl";
    public List<string> appliedTo = new List<string>();
    public int Cost = 100;

    public bool Unlocked(string unlockedFor) {
        return appliedTo.Contains(unlockedFor);
    }

    /// <summary>
    /// Adds the key only when absent, so repeated unlocks leave one entry. LockFor removes one
    /// occurrence.
    /// </summary>
    public void UnlockFor(string unlockFor) {
        if (!Unlocked(unlockFor)) {
            appliedTo.Add(unlockFor);
        }
    }

    public void LockFor(string LockFor) {
        appliedTo.Remove(LockFor);
    }
}

public class SkinCustomization : Customization {

    public GameObject prefab;
    public Texture tex;
    public Color color = new Color(0.0f,0.0f,0.0f,0.0f);
}

public class SoundCustomization : Customization {
    public AudioClip sound;
}
