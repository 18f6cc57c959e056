using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Host side of a match: lists players, runs the lobby, and spawns one ship per connected player
/// when the networked level loads.
/// </summary>
public partial class Server : MonoBehaviour {

	public void StartServer () {
		StartServer(25002);
	}

	public void EndServer () {
		MasterServer.UnregisterHost();
	}
}
