// Stand-in for Photon Unity Networking (PUN): the values a view sends, read back in the order they were sent.
using System.Collections.Generic;

public class PhotonStream {
	public bool isWriting;
	List<object> values = new List<object>();
	int read;

	public PhotonStream(bool write) {
		isWriting = write;
	}

	/// <summary>
	/// Unlike PUN, this stub accepts sends on a reading stream.
	/// </summary>
	public void SendNext(object value) {
		values.Add(value);
	}

	public object ReceiveNext() {
		return values[read++];
	}
}
