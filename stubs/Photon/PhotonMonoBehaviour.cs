// Stand-in for Photon Unity Networking (PUN): a behaviour that knows the PhotonView on its GameObject.
namespace Photon {
	public class MonoBehaviour : UnityEngine.MonoBehaviour {
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}
