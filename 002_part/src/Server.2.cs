using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Host side of a match: lists players, runs the lobby, and spawns one ship per connected player
/// when the networked level loads.
/// </summary>
public class Server : MonoBehaviour {

	/// <summary>
	/// Keyed by NetworkPlayer.ToString(); the value is the ship index sent in BecomeShip, 1 until
	/// the player reports a choice.
	/// </summary>
	private Dictionary<string, int> PlayerShips;
	private GameObject	GameCanvas_GO;
	private GameObject	ServerLobbyPanel_GO;

	private	float	timer;
	private	float	playerRefresh	= 5.0f;

	void Start () {
		PlayerShips = new Dictionary<string, int>();
	}

	public void StartServer () {
		// Up to 32 connections on port 25002; NAT punchthrough is requested only when the machine
		// lacks a public address.
		Network.InitializeServer(32, 25002, !Network.HavePublicAddress());
		MasterServer.RegisterHost("GunRocketGameType", "Test Server", "this is a comment or whatever");

		GameCanvas_GO	= GameObject.FindWithTag ("MainCanvas");
		// The lobby panel is parented to the MainCanvas with worldPositionStays false so it keeps
		// its prefab layout.
		ServerLobbyPanel_GO = (GameObject)Instantiate (Resources.Load("Prefabs/Panels/ServerLobbyPanel"));
		ServerLobbyPanel_GO.transform.SetParent (GameCanvas_GO.transform, false);
	}

	public void EndServer () {
	}

	//For the server to keep track of who has the least and most ships
	void Update () {
		timer += Time.deltaTime;
		// Player lists are pushed every 5 seconds as well as on every connect and disconnect.
		if (timer > playerRefresh) {
			B_UpdatePlayers();
			timer = 0.0f;
		}
	}

	private	void	B_UpdatePlayers () {
		GameCanvas_GO.BroadcastMessage("UpdatePlayers", Network.connections, SendMessageOptions.DontRequireReceiver);
		networkView.RPC("UpdateClientPlayers", RPCMode.Others, Network.connections);
	}

	void OnPlayerConnected(NetworkPlayer player) {
		// Add throws on a duplicate key, so a player string already present would stop this
		// handler.
		PlayerShips.Add(player.ToString(), 1);
		B_UpdatePlayers ();
	}

	void OnPlayerDisconnected(NetworkPlayer player) {
		PlayerShips.Remove (player.ToString ());
		B_UpdatePlayers ();
	}

	public void LoadTestLevel () {
		// AllBuffered so clients that connect later still receive the level load.
		networkView.RPC("LoadLevel", RPCMode.AllBuffered, new object[]{"flight_test_networked"});
	}

	private void DeactivateLobby () {
		if (ServerLobbyPanel_GO != null) {
			ServerLobbyPanel_GO.SetActive (false);
		}
	}


	//This gets broadcasted to all clients once the level is loaded
	//This is how we create all of the ships
	private	void	OnNetworkLoadedLevel () {
		// Only the enabled Server component spawns ships, so disabled copies ignore the broadcast.
		if (this.enabled) {
			GameObject player;
			int		ship_index	= 1;
			DeactivateLobby ();
			foreach(NetworkPlayer np in Network.connections) {
				//Instantiate a ship, every client will get one of these in their game world
				player = (GameObject)Network.Instantiate(Resources.Load("Prefabs/Networked/N_ClassicShip"),
				                                         new Vector3(0.0f, 3.1f, 2.0f),
				                                         Quaternion.identity, 
				                                         0);
				//Set the player of the rocket! NetworkPlayer has low level headway, so just keep passing them in RPC calls
				player.GetComponent<NetworkRocket>().SetPlayer(np);
				//Claim ownership of the ship that has my player
				player.networkView.RPC("ClaimAsMyShip", np);
				//Set what ship everyone sees
				PlayerShips.TryGetValue (np.ToString(), out ship_index);
				// If the player is missing from PlayerShips, TryGetValue writes 0 into ship_index
				// rather than keeping 1.
				player.networkView.RPC ("BecomeShip", RPCMode.All, ship_index);
			}
			// Gravity refreshes only after every ship exists, so all of them are included.
			GameObject.FindWithTag("Gravity").GetComponent<NetworkGravity>().UpdateAll();
		}
	}

	void OnApplicationQuit() {
		MasterServer.UnregisterHost();
	}

	[RPC]
	private	void	PlayerShipIdentify (int val, NetworkMessageInfo nmi) {
		// Remove then Add replaces any earlier choice without Add throwing on a duplicate key.
		PlayerShips.Remove (nmi.sender.ToString());
		PlayerShips.Add (nmi.sender.ToString(), val);
	}
}
