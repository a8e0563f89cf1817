/*
 * Pairs each store UI slot with the bundle at the same index, at start or on Refresh;
 * silverBundles needs at least as many entries as bundles.
 */
using System.Collections.Generic;
using UnityEngine;

public class SilverSetup : Singleton<SilverSetup> {

	public List<SilverBundle> silverBundles;
	public SilverBundlerUI[] bundles;
	
	void Start () {
		Refresh();
	}

	public void Refresh()
    {
		for(int i = 0; i < bundles.Length; i++)
		{
			bundles[i].Setup(silverBundles[i]);
		}
	}
}
