/*
 * When this component is disabled, or its GameObject is deactivated, each listed object is
 * deactivated too.
 */
using UnityEngine;

using System.Collections.Generic;

public class DisableChildOnDeactivate : MonoBehaviour
{
	public List<GameObject> childToDisable = new List<GameObject>();
    void OnDisable()
    {
        for (int i = 0; i < childToDisable.Count; i++)
        {
            childToDisable[i].SetActive(false);
        }
    }
}
