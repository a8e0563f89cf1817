using UnityEngine;

public class PhNetworkManager : Singleton<PhNetworkManager> {
	public int playersToStart = 2;

	public bool CanGo() {
		return PhotonNetwork.inRoom && GameLogic.Instance.racers.Count >= playersToStart;
	}
}
