/*
 * Stretches this object's RectTransform to fill its parent. Anchors spanning 0 to 1 with zero
 * offsets leave no margin. This is applied once, in Awake.
 */
using UnityEngine;

public class GUIPositionFix : MonoBehaviour 
{
    RectTransform rt;

    void Awake()
    {
        rt = gameObject.GetComponent<RectTransform>();
        rt.anchorMin = new Vector2(0, 0);
        rt.anchorMax = new Vector2(1, 1);
        rt.offsetMin = new Vector2(0, 0);
        rt.offsetMax = new Vector2(0, 0);
    }
}
