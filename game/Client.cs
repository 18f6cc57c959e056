/*
 * Runs the client side of a multiplayer match. When a connection is made, it builds a lobby panel
 * under the canvas tagged MainCanvas and sends the player's name and first ship from Options to
 * the server. Server RPCs keep a dictionary of player info keyed by index and broadcast it to the
 * canvas. When a network level loads, the lobby is hidden and gravity refreshed. A round-over RPC
 * shows a winner panel, which is removed when the lobby returns or a scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Client : MonoBehaviour {
    /// <summary>
    /// Created in Start; the update RPCs skip their work while it is still null.
    /// </summary>
    Dictionary<int, MP_Player_Info> ServerPlayerInfo;
    private HostData[] allHD;
    private GameObject clientLobbyPanel_GO;
    private GameObject GameCanvas_GO;
    /// <summary>
    /// Holds at most one winner panel, and every path that removes the panel also clears this
    /// field.
    /// </summary>
    private Transform WinnerPanel_T;
	
	// Use this for initialization
	void Start () {
        ServerPlayerInfo = new Dictionary<int, MP_Player_Info>();
	}
	
	// Update is called once per frame
	void Update () {
       
	}
    void Awake()
    {
        MasterServer.RequestHostList("GunRocketGameType");
    }

    public NetworkConnectionError ConnectTo(string ip_s, int port_i) {
        return Network.Connect(ip_s, port_i);
    }

    public void OnConnectedToServer()
    {
        
        ConnectedTransition();
        // Sent to the server only, after the lobby exists, with Options found by tag for each
        // argument.
        networkView.RPC("PlayerShipIdentify", RPCMode.Server, GameObject.FindWithTag("Options").GetComponent<Options>().GetMPUsername(), GameObject.FindWithTag("Options").GetComponent<Options>().GetShip1());
    }
    public void ConnectedTransition()
    {
        CreateLobby();

    }
    /// <summary>
    /// Makes the lobby panel once; a later call keeps the one already made.
    /// </summary>
    private void CreateLobby(){
        if (clientLobbyPanel_GO != null) return;
        // The canvas is cached only here, so UpdateClientPlayers and RoundOver depend on a lobby
        // having been created first.
        GameCanvas_GO = GameObject.FindWithTag("MainCanvas");
        // SetParent with false keeps the prefab's local layout instead of its world position.
        clientLobbyPanel_GO = (GameObject)Instantiate(Resources.Load("Prefabs/Panels/ClientLobbyPanel"));
        clientLobbyPanel_GO.transform.SetParent(GameCanvas_GO.transform, false);
    }
    private void DeactivateLobby()
    {
        if (clientLobbyPanel_GO != null)
        {
            clientLobbyPanel_GO.SetActive(false);
        }

    }
    public void ActivateLobby()
    {
        if (clientLobbyPanel_GO != null)
        {
            // Going back to the lobby first clears the last round's winner panel.
            if(WinnerPanel_T != null){
                Destroy(WinnerPanel_T.gameObject);
                WinnerPanel_T = null;
            }
            clientLobbyPanel_GO.SetActive(true);
        }
    }
    private void DestroyLobby()
    {
        if (clientLobbyPanel_GO != null)
        {
            Destroy(clientLobbyPanel_GO);
            // Nulling the field lets CreateLobby build a fresh panel on the next connection.
            clientLobbyPanel_GO = null;
        }
    }
    
    public void QuitMP() {
        DestroyLobby();
        // Disconnect also ends a connection that is still being made or already lost.
        Network.Disconnect();
    }

    [RPC]
    void UpdateClientPlayers()
    {
        if(ServerPlayerInfo != null) {
            // Every component under the canvas with an UpdatePlayers method gets the whole
            // dictionary; none is required to exist.
            GameCanvas_GO.BroadcastMessage("UpdatePlayers", ServerPlayerInfo, SendMessageOptions.DontRequireReceiver);
        }
    }
    [RPC]
    void ClientPlayerUpdate(int index, NetworkPlayer NP, string un, int sn, int avgp)
    {
        // A repeated index replaces the old entry instead of making Add throw; for example, index
        // 2 sent twice keeps only the second info.
        if (ServerPlayerInfo != null && ServerPlayerInfo.ContainsKey(index))
        {
            MP_Player_Info ppi = new MP_Player_Info();
            ppi.np = NP;
            ppi.npi = new NetworkPlayerInfo(un, sn);
            ppi.AvgPing = avgp;
            ServerPlayerInfo.Remove(index);
            ServerPlayerInfo.Add(index, ppi);
        }
        else if (ServerPlayerInfo != null)
        {
            MP_Player_Info ppi = new MP_Player_Info();
            ppi.np = NP;
            ppi.npi = new NetworkPlayerInfo(un, sn);
            ppi.AvgPing = avgp;
            ServerPlayerInfo.Add(index, ppi);
        }
    }
    [RPC]
    void ClientRemovePlayerUpdate(int index)
    {
        if (ServerPlayerInfo.ContainsKey(index))
        {
            ServerPlayerInfo.Remove(index);
        }
    }
    void OnNetworkLoadedLevel()
    {
        // A disabled Client ignores both the level-loaded and the disconnect messages.
        if (enabled)
        {
            DeactivateLobby();
            GameObject.FindWithTag("Gravity").GetComponent<NetworkGravity>().UpdateAll();
        }
    }
    void OnDisconnectedFromServer() {
        if(enabled) {
            GameObject.FindWithTag("Networking").GetComponent<SelectNetBehavior>().QuitMPToMainMenu();
        }
    }
    void OnLevelWasLoaded(){
        if(WinnerPanel_T != null){
                Destroy(WinnerPanel_T.gameObject);
                WinnerPanel_T = null;
            }
    }
    [RPC]
    void RoundOver(string winner_s){
        // The host shows no winner panel; only pure clients do.
        if (!Network.isServer) {
            if(WinnerPanel_T != null){
                Destroy(WinnerPanel_T.gameObject);
                WinnerPanel_T = null;
            }
            // A new result replaces any panel still shown from the round before.
            WinnerPanel_T = ((GameObject)Instantiate(Resources.Load("Prefabs/Panels/WinnerPanel"))).transform;
            WinnerPanel_T.GetComponent<WinnerPanel>().SetWinnerString(winner_s);
            WinnerPanel_T.SetParent(GameCanvas_GO.transform, false);
        }
    }
}
