/*
 * Starts the server on the default port; ending only unregisters the master server host.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class Server : MonoBehaviour {

	public void StartServer () {
		StartServer(SelectNetBehavior.DEFAULT_PORT);
	}

	public void EndServer () {
		MasterServer.UnregisterHost();
	}
}
