/*
 * Builds one WeaponUI row per powerup from PowerupManager and keeps the rows in weaponUIs. The
 * rows are stacked centred, using the same size and position arithmetic as the other menu lists.
 * Refresh looks up each row's weapon again for the selected character and then updates the Equip
 * and Equipped texts.
 */
using UnityEngine;
using System.Collections.Generic;


public class SetUpWeapons : Singleton<SetUpWeapons>
{ 
    private const float PREFABHEIGHT = 70.7f;

    public GameObject WeaponSkinUIPrefab;

    /// <summary>
    /// This holds the rows in creation order, so index i matches the i-th powerup.
    /// </summary>
    private List <WeaponUI> weaponUIs = new List<WeaponUI>();
       
    void Awake()
    {
        int count = 0;
        List<PowerUp> pups = Singleton<PowerupManager>.instance.powerups;
        // This is half the column height. With 2 powerups it is 70.7, placing the rows at +70.7
        // and 0 from the prefab's own y.
        float yOff = PREFABHEIGHT * (pups.Count / 2f);
        foreach (PowerUp p in pups)
        { 
            GameObject g = (GameObject)Instantiate(WeaponSkinUIPrefab);
            Vector3 pos = g.transform.position;
            pos.y += (-PREFABHEIGHT * count) + yOff;
            g.transform.parent = transform;
            g.transform.localScale = new Vector3(1, 1, 1);
            g.transform.localPosition = pos;
            WeaponUI ui = g.GetComponent<WeaponUI>();
            weaponUIs.Add(ui);
            ui.Setup(p, Singleton<GlobalInformation>.instance.SelectedCharacter);
            count++;
        }

        // set the height of the containing object
        GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, PREFABHEIGHT * count);
        Vector3 localPos = transform.localPosition;
        localPos.y = (-PREFABHEIGHT * count) / 2 + transform.parent.GetComponent<RectTransform>().sizeDelta.y/2;
        transform.localPosition = localPos;
		
		// This runs the equip-state texts once after all rows exist, because UpdateText needs
		// every row's weapon to be set.
		Refresh();
    }

    public void Refresh()
    {
        for (int i = 0; i < weaponUIs.Count; i++)
        {
            // The row's stored powerup is reused, so only the weapon lookup changes when the
            // character changes.
            weaponUIs[i].Setup(weaponUIs[i].powerup, Singleton<GlobalInformation>.instance.SelectedCharacter);
        }
        UpdateTexts();
    }

    public void UpdateTexts()
    {
        for (int i = 0; i < weaponUIs.Count; i++)
        {
            weaponUIs[i].UpdateText();
        }
    }
}
