/*
 * Clears the handheld shader cache once, when the object starts.
 */
using UnityEngine;

public class FlickerFix : MonoBehaviour
{
	void Start()
	{
		Handheld.ClearShaderCache ();
	}

	void LateUpdate()
	{
	}
}
