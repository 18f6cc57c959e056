/*
 * Hosts a match. It tracks each player's username and ship number keyed by NetworkPlayer string,
 * refreshes every peer's player list every two seconds, and on each networked level load spawns a
 * ship per player on a spawn claimed from MP_Level. StartServer must succeed first, because it
 * finds the canvas that later broadcasts and winner panels use. Clients report choices through the
 * PlayerShipIdentify RPC, and MP_Level's round end arrives through SetRoundOver, which shows the
 * winner and relays it.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class Server : MonoBehaviour 
{
	/// <summary>
	/// The host's entry is added in Start and each client's in OnPlayerConnected, with UFO and ship
	/// 1 as placeholders.
	/// </summary>
	Dictionary<string, NetworkPlayerInfo> PlayerShips;
	GameObject GameCanvas_GO;
	GameObject ServerLobbyPanel_GO;

	float timer;
	float playerRefresh = 2;

	Transform WinnerPanel_T;


	void Start () 
	{
		PlayerShips = new Dictionary<string, NetworkPlayerInfo>();
		PlayerShips.Add(Network.player.ToString(), new NetworkPlayerInfo(GameObject.FindWithTag("Options").GetComponent<Options>().GetMPUsername(), GameObject.FindWithTag("Options").GetComponent<Options>().GetShip1()));
	}
	
	
	void Update () 
	{
		timer += Time.deltaTime;
		// With playerRefresh at 2, a refresh runs on the first frame past two seconds, then timer
		// restarts at zero and drops any overshoot.
		if (timer > playerRefresh)
		{
			B_UpdatePlayers ();
			timer = 0;
		}
	}

	public NetworkConnectionError StartServer (int port)
	{
		// Three client connections are allowed, and NAT is used only when the machine has no
		// public address.
		NetworkConnectionError nce = Network.InitializeServer (3, port, !Network.HavePublicAddress());
		if (nce == NetworkConnectionError.NoError)
		{

			GameCanvas_GO = GameObject.FindWithTag("MainCanvas");
			ServerLobbyPanel_GO = (GameObject)Instantiate( Resources.Load("Prefabs/Panels/ServerLobbyPanel"));
			ServerLobbyPanel_GO.transform.SetParent(GameCanvas_GO.transform, false);
			MasterServer.RegisterHost("GunRocketGameType", "Test Server", "this is a comment or whatever");
		}
		return nce;
	}

	//each client is to receive the messages from the server to update their list of players.
	private void B_UpdatePlayers ()
	{
		// Index 0 is the host and each connection takes its array position plus one, the numbering
		// ClientRemovePlayerUpdate also uses; with two clients the entries are 0, 1 and 2.
		Dictionary<int, MP_Player_Info> MP_PD = new Dictionary<int, MP_Player_Info>();
		NetworkPlayerInfo npi;

		PlayerShips.TryGetValue(Network.player.ToString(), out npi);
		MP_Player_Info pInfo;
		pInfo.np = Network.player;
		pInfo.npi = npi;
		pInfo.AvgPing = Network.GetAveragePing(Network.player);
		MP_PD.Add (0, pInfo);

		networkView.RPC("ClientPlayerUpdate", RPCMode.Others, 0, Network.player, npi.GetUsername(), npi.GetShipNum(), pInfo.AvgPing);//sends to everyone but the sender (me)

		for (int npIndex = 0; npIndex < Network.connections.Length; npIndex ++)
		{
			PlayerShips.TryGetValue(Network.connections[npIndex].ToString(), out npi);
			pInfo.np = Network.connections[npIndex];
			pInfo.npi = npi;
			pInfo.AvgPing = Network.GetAveragePing(Network.connections[npIndex]);
			MP_PD.Add (npIndex + 1, pInfo);

			networkView.RPC ("ClientPlayerUpdate", RPCMode.Others, npIndex + 1, Network.connections[npIndex], npi.GetUsername(), npi.GetShipNum(), pInfo.AvgPing);
		}
		networkView.RPC("UpdateClientPlayers", RPCMode.Others);//just to make sure, I am going to send a packet to alter the list to match the others.

		// The host's own UI gets the map by message name, reaching any UpdatePlayers under the
		// canvas, private or not, with no error if none exists.
		GameCanvas_GO.BroadcastMessage("UpdatePlayers", MP_PD, SendMessageOptions.DontRequireReceiver);
	}

	void OnPlayerConnected (NetworkPlayer player)
	{
		// Refreshing right away lists the newcomer before its PlayerShipIdentify arrives.
		PlayerShips.Add(player.ToString(), new NetworkPlayerInfo("UFO", 1));
		B_UpdatePlayers();
	}

	void OnPlayerDisconnected (NetworkPlayer player)
	{
		// Clients are told the index the leaving player held, found by matching its string in the
		// connection list.
		for (int i = 0; i < Network.connections.Length; i++)
		{
			if (Network.connections[i].ToString() == player.ToString())
			{
				networkView.RPC("ClientRemovePlayerUpdate", RPCMode.Others, i + 1);
			}
		}
		PlayerShips.Remove(player.ToString());
	}

	public void LoadTestLevel ()
	{
		// AllBuffered also delivers the load to players who connect later.
		networkView.RPC("LoadLevel", RPCMode.AllBuffered, "flight_test_networked");
	}

	public void LoadSumoLevel ()
	{
		networkView.RPC("LoadLevel", RPCMode.AllBuffered, "mp_sumo");
	}

	public void QuitMP ()
	{
		DestroyLobby ();
		EndServer();
		Network.Disconnect();
	}

	void DeactivateLobby()
	{
		if (ServerLobbyPanel_GO != null)
		{
			ServerLobbyPanel_GO.SetActive(false);
		}
	}

	public void ActivateLobby()
	{
		if (ServerLobbyPanel_GO != null)
		{
			// Going back to the lobby removes the last round's winner panel.
			if (WinnerPanel_T != null)
			{
				Destroy(WinnerPanel_T.gameObject);
				WinnerPanel_T = null;
			}
			ServerLobbyPanel_GO.SetActive(true);
		}
	}

	void DestroyLobby()
	{
		if (ServerLobbyPanel_GO != null)
		{
			Destroy(ServerLobbyPanel_GO);
			ServerLobbyPanel_GO = null;
		}
	}

	void OnNetworkLoadedLevel ()
	{
		// Only the hosting side has Server enabled, so only it spawns ships.
		if (enabled)
		{
			DeactivateLobby();
			GameObject NetObject;
			NetworkPlayerInfo npi;
			MP_Level mp_level = GameObject.FindWithTag("MP_Level").GetComponent<MP_Level>();
			MP_Spawn ms = null;
			
			// The host's ship is made and claimed locally, so it takes the first spawn MP_Level
			// pops; each client's ship is then made by the server and handed over with the
			// ClaimAsMyShip RPC, while SetID and BecomeShip go to all peers so every copy shows
			// the right ID and model.
			NetObject = (GameObject)Network.Instantiate(Resources.Load("Prefabs/Networked/N_ClassicShip"), new Vector3(0, 3.1f, 2), Quaternion.identity, 0);//CREATES PLAYER OBJECT WITH DEFINED PREFERENCES AND SPAWN :D
			NetObject.GetComponent<NetworkRocket>().SetPlayer(Network.player);
			NetObject.GetComponent<NetworkRocket>().ClaimAsMyShip();
			NetObject.GetComponent<NetworkRocket>().SetID(Network.player.ToString());
			NetObject.networkView.RPC("SetID", RPCMode.All, Network.player.ToString());
			NetObject.GetComponent<NetworkShipFailIfOutOfSafeSpace>().AssignNetworkPlayer(Network.player);
			PlayerShips.TryGetValue(Network.player.ToString(), out npi);
			NetObject.networkView.RPC("BecomeShip", RPCMode.All, npi.GetShipNum());
			ms = mp_level.ClaimSpawn(Network.player);
			if (mp_level != null && ms != null)
				ms.SpawnShip(NetObject);
			foreach (NetworkPlayer np in Network.connections)//CREATES THE NETWORK OBJECTS NEEDED FOR THE OTHER PLAYERS
			{
				NetObject = (GameObject)Network.Instantiate(Resources.Load("Prefabs/Networked/N_ClassicShip"), new Vector3(0, 3.1f, 2), Quaternion.identity, 0);//CREATES PLAYER OBJECT WITH DEFINED PREFERENCES AND SPAWN :D
				NetObject.GetComponent<NetworkRocket>().SetPlayer(np);
				NetObject.networkView.RPC("ClaimAsMyShip", np);
				NetObject.networkView.RPC("SetID", RPCMode.All, np.ToString());
				NetObject.GetComponent<NetworkShipFailIfOutOfSafeSpace>().AssignNetworkPlayer(np);
				PlayerShips.TryGetValue(np.ToString(), out npi);
				NetObject.networkView.RPC("BecomeShip", RPCMode.All, npi.GetShipNum());
				ms = mp_level.ClaimSpawn(np);
				if (mp_level != null && ms != null)
					ms.SpawnShip(NetObject);
			}

			GameObject.FindWithTag("Gravity").GetComponent<NetworkGravity>().UpdateAll();
		}
	}
	
	void OnApplicationQuit ()
	{
		// Quitting the application runs the full menu teardown only when hosting.
		if (enabled)
		GameObject.FindWithTag("Networking").GetComponent<SelectNetBehavior>().QuitMPToMainMenu();
	}

	void OnLevelWasLoaded ()
	{
		if (WinnerPanel_T != null)
		{
			Destroy(WinnerPanel_T.gameObject);
			WinnerPanel_T = null;
		}
	}

	[RPC]
	void PlayerShipIdentify (string un, int sn, NetworkMessageInfo nmi)
	{
		// The key comes from the RPC sender, and Remove before Add replaces an earlier entry,
		// since Dictionary.Add throws on a duplicate key.
		PlayerShips.Remove(nmi.sender.ToString());
		PlayerShips.Add(nmi.sender.ToString(), new NetworkPlayerInfo(un, sn));
	}

	public void PlayerShipIdentify (string un, int sn)
	{
		PlayerShips.Remove(Network.player.ToString());
		PlayerShips.Add(Network.player.ToString(), new NetworkPlayerInfo(un, sn));
	}


	public void SetRoundOver (string winner_s)
	{
		Debug.Log ("Server RoundOver");
		if (Network.isServer)
		{
			Debug.Log ("Server RoundOver is server");
			if (WinnerPanel_T != null)
			{
				Destroy(WinnerPanel_T.gameObject);
				WinnerPanel_T = null;
			}

			// -1null, sent by MP_Level when no players remain, means no winner; otherwise the key
			// gets the username appended, e.g. 1 : Ann.
			if (winner_s != "-1null")
			{
				NetworkPlayerInfo npi;
				PlayerShips.TryGetValue(winner_s, out npi);
				winner_s = winner_s + " : " + npi.GetUsername();
			}
			else
				winner_s = "Nobody - everyone loses!";

			// Any old winner panel was removed above, so only one exists, and the same text goes
			// to clients through the RoundOver RPC.
			WinnerPanel_T = ((GameObject)Instantiate( Resources.Load("Prefabs/Panels/WinnerPanel"))).transform;
			WinnerPanel_T.GetComponent<WinnerPanel>().SetWinnerString(winner_s);
			WinnerPanel_T.SetParent(GameCanvas_GO.transform, false);
			networkView.RPC ("RoundOver", RPCMode.Others, winner_s);
		}
	}
}
