/*
 * Returns its object to the object pool after a delay, then removes only itself.
 */
using UnityEngine;

public class DestoryDelayed : MonoBehaviour {
	public void DestoryIn(float seconds) {
		Invoke("BackToPool", seconds);
	}

	void BackToPool() {
		ObjectPool.instance.PoolObject(gameObject);
		Destroy(this);
	}
}
