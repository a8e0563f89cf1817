// Stand-in for Photon Unity Networking (PUN): the connection to the game server; there is no server here, so connecting fails at once and it is never connected.
using UnityEngine;

public static class PhotonNetwork {
	public static bool connected { get { return false; } }
	public static bool inRoom { get { return false; } }

	// no server to reach: Photon tells the scene's objects the connection failed
	public static void ConnectUsingSettings(string gameVersion) {
		foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
			go.SendMessage("OnFailedToConnectToPhoton", SendMessageOptions.DontRequireReceiver);
	}

	// nothing is connected, so nothing to leave or to destroy across the network
	public static void Disconnect() {
	}

	public static void DestroyAll() {
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group) {
		return (GameObject)Object.Instantiate(Resources.Load(prefabName), position, rotation);
	}
}
