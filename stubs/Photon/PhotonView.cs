// Stand-in for Photon Unity Networking (PUN): a networked object; with no server, every view is this machine's and RPCs run here.
using System.Reflection;
using UnityEngine;

public class PhotonView : MonoBehaviour {
	public bool isMine { get { return true; } }

	public void RPC(string methodName, PhotonTargets target, params object[] parameters) {
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>()) {
			for (System.Type type = behaviour.GetType(); type != null; type = type.BaseType) {
				MethodInfo method = type.GetMethod(methodName, flags);
				if (method != null && method.IsDefined(typeof(PunRPC), false)) {
					method.Invoke(behaviour, parameters);
					break;
				}
			}
		}
	}
}
