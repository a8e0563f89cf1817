/*
 * Connects to Photon at start, returns to the main menu flagging the failure, and reports when a
 * room has enough racers.
 */
using UnityEngine;

public class PhNetworkManager : Singleton<PhNetworkManager> {
	public int playersToStart = 2;

	void Start() {
		PhotonNetwork.ConnectUsingSettings("1.0");
	}

	void OnFailedToConnectToPhoton() {
		PlayerPrefs.SetInt("MultiPlayerDC", 1);
		Application.LoadLevel("MainMenu");
	}

	public bool CanGo() {
		return PhotonNetwork.inRoom && GameLogic.Instance.racers.Count >= playersToStart;
	}
}
