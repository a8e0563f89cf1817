/*
 * Builds one WeaponUpgradeUI row per powerup from PowerupManager, using the selected character,
 * and stacks the rows centred in this container like the other menu lists. Refresh binds each
 * existing row again to the now selected character.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetUpWeaponUpgrades : Singleton<SetUpWeaponUpgrades>
{
    private const float PREFABHEIGHT = 70.7f;

    public GameObject WeaponUpgradePrefab;
    void Awake()
    {
        int count = 0;
        List<PowerUp> pups = Singleton<PowerupManager>.instance.powerups;
        // Dividing by 2f keeps odd counts exact. With 3 powerups the offset is 106.05, not 70.7.
        float yOff = PREFABHEIGHT * (pups.Count / 2f);
        foreach (PowerUp p in pups)
        {
            GameObject g = (GameObject)Instantiate(WeaponUpgradePrefab);
            Vector3 pos = g.transform.position;
            pos.y += (-PREFABHEIGHT * count) + yOff;
            g.transform.parent = transform;
            g.transform.localScale = new Vector3(1, 1, 1);
            g.transform.localPosition = pos;
            WeaponUpgradeUI ui = g.GetComponent<WeaponUpgradeUI>();
            ui.SetUp(p, Singleton<GlobalInformation>.instance.SelectedCharacter);
            count++;
        }

        // set the height of the containing object
        GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, PREFABHEIGHT * count);
        Vector3 localPos = transform.localPosition;
        // This sets the container's height to PREFABHEIGHT times the row count and moves it by
        // half that height against the parent's height.
        localPos.y = (-PREFABHEIGHT * count) / 2 + transform.parent.GetComponent<RectTransform>().sizeDelta.y/2;
        transform.localPosition = localPos;
    }

    /// <summary>
    /// Every child of this container must carry a WeaponUpgradeUI. Each row keeps its own powerup
    /// and only re-reads the upgrade for the selected character.
    /// </summary>
    public void Refresh()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            WeaponUpgradeUI wu = transform.GetChild(i).GetComponent<WeaponUpgradeUI>();
            wu.SetUp(Singleton<GlobalInformation>.instance.SelectedCharacter);
        }
    }

}
