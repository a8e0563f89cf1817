// Stand-in for Photon Unity Networking (PUN): details of a received message (none are read here).
public struct PhotonMessageInfo {
}
