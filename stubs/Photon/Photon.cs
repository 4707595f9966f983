// Stand-in for the network library, which is not rebuilt here: only what the scripts call. Its state is set by
// the host, and an RPC to All reaches this client's own object, as the library delivers it.
using System.Linq;
using System.Reflection;
using UnityEngine;

public enum PeerState { Disconnected, Joined }

public enum PhotonTargets { All }

public class PhotonPlayer
{
	public string name;
	public int ID;
}

public class PhotonMessageInfo
{
	public PhotonPlayer sender;
}

public static class PhotonNetwork
{
	public static bool connected;
	public static PeerState connectionStateDetailed;
	public static PhotonPlayer player = new PhotonPlayer { ID = 1 };
}

public class PhotonView : MonoBehaviour
{
	// Calls the method of that name on this object's behaviours, with the sender's info after the args
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		object[] args = parameters.Concat(new object[] { new PhotonMessageInfo { sender = PhotonNetwork.player } }).ToArray();
		foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
		{
			MethodInfo method = behaviour.GetType().GetMethod(methodName);
			if (method != null)
				method.Invoke(behaviour, args);
		}
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return gameObject.GetComponent<PhotonView>(); } }
	}
}
