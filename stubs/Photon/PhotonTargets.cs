// Stand-in for Photon Unity Networking (PUN): who an RPC goes to.
public enum PhotonTargets {
	/// <summary>
	/// Only AllViaServer here; PUN also has All, Others and MasterClient.
	/// </summary>
	AllViaServer
}
