// Stand-in for PUN 1.x's PhotonHandler: the hidden MonoBehaviour ("PhotonMono", kept across scene
// loads) that lives as long as the app. Quitting the app disconnects, as PUN's does; the handler
// going with the app (the stand-in engine's reset between tests) leaves the client as a new app
// finds it.
using UnityEngine;

internal class PhotonHandler : MonoBehaviour
{
	void OnApplicationQuit()
	{
		PhotonNetwork.Disconnect();
	}

	void OnDestroy()
	{
		PhotonNetwork.networkingPeer.Forget();
	}
}
