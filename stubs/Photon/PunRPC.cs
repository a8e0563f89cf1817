// Stand-in for Photon Unity Networking (PUN): marks a method PhotonView.RPC may call.
[System.AttributeUsage(System.AttributeTargets.Method)]
public class PunRPC : System.Attribute {
}
