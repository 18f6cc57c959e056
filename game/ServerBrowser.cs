/*
 * Lists hosts of this game type from the master server. It requests the list in Awake and then
 * every 5 seconds of scaled time, and RefreshHostData rebuilds one button per host under the
 * panel's scroll list. Clicking a button connects to that host, hands the lobby to the Client on
 * the same object and hides the server panel. Once connected, it sends the player's name and ship
 * to the server.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServerBrowser : MonoBehaviour {
    private HostData[] allHD;
    private GameObject serverListPanel_GO;
    private GameObject clientLobbyPanel_GO;
    private GameObject GameCanvas_GO;
    private float timer = 0.0f;
     /// <summary>
     /// Seconds between host list requests.
     /// </summary>
     private float HostListRefresh = 5.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    timer += Time.deltaTime;
        // This only requests the list; the panel changes only when RefreshHostData polls the
        // result.
        if (timer > HostListRefresh) {
            MasterServer.RequestHostList("GunRocketGameType");
            timer = 0;
        }
	}
    void Awake()
    {
        MasterServer.RequestHostList("GunRocketGameType");
    }
    public void RefreshHostData() {
        // A null poll result leaves the panel untouched.
        allHD = MasterServer.PollHostList();
        if (allHD != null) {
            RefreshServerList();
        }
    }
    private void RefreshServerList() {
        if (serverListPanel_GO != null) {
            GameObject slist_tGO = GameObject.Find("ScrollableServerList");


            // Old buttons are removed first, so repeated refreshes do not stack entries.
            foreach (Transform child in slist_tGO.transform) {
                Destroy(child.gameObject);
            }

            for (int i = 0; i < allHD.Length; i++) {
                // Declared inside the loop body, so each button's listener captures its own host
                // rather than a shared loop variable.
                HostData thishd = allHD[i];
                // For example, a game with 2 of 8 players and one IP gives the label "name 2 / 8
                // [ip:port ]", with a space before the closing bracket.
                string s = thishd.gameName + " " + thishd.connectedPlayers + " / " + thishd.playerLimit;
                string ips = "[";
                for (int j = 0; j < thishd.ip.Length; j++) {
                    string ip = thishd.ip[j];
                    ips += ip + ":" + thishd.port + " ";
                }
                ips += "]";
                GameObject slist_buttonGO = (GameObject)Instantiate(Resources.Load("Prefabs/Panels/ConnectToServerButton"));
                slist_buttonGO.transform.SetParent(slist_tGO.transform, false);
                slist_buttonGO.GetComponentInChildren<Text>().text = s + " " + ips;
                slist_buttonGO.GetComponent<Button>().onClick.AddListener(() => ConnectTo(thishd));
            }
        }
    }
    public bool CreateServerList()
    {
        // Returns false when a panel already exists and true when it made one.
        if (serverListPanel_GO != null){
            return false;
        }
        GameCanvas_GO = GameObject.FindWithTag("MainCanvas");
        serverListPanel_GO = (GameObject)Instantiate(Resources.Load("Prefabs/Panels/ClientServerSearchPanel"));
        serverListPanel_GO.transform.SetParent(GameCanvas_GO.transform, false);
        RefreshHostData();
        return true;
    }

    public void ConnectTo(HostData hd)
    {
        Network.Connect(hd);
        // The lobby and panel switch happen right after Connect is called, before the connection
        // completes.
        ConnectedTransition();
    }
    
    public void OnConnectedToServer()
    {
        networkView.RPC("PlayerShipIdentify", RPCMode.Server, GameObject.FindWithTag("Options").GetComponent<Options>().GetMPUsername(), GameObject.FindWithTag("Options").GetComponent<Options>().GetShip1());
    }
    public void ConnectedTransition()
    {
        CreateLobby();
        DeactivateServerList();

    }
    private void CreateLobby(){
        // Needs a Client component on the same GameObject.
        GetComponent<Client>().ConnectedTransition();
    }
    private void DeactivateServerList()
    {
        if (serverListPanel_GO != null)
        {
            serverListPanel_GO.SetActive(false);
        }

    }
    private void ActivateServerList()
    {
        if (serverListPanel_GO != null)
        {
            serverListPanel_GO.SetActive(true);
        }
    }
    public void DestroyServerList()
    {
        if (serverListPanel_GO != null)
        {
            serverListPanel_GO.SetActive(false);
            Destroy(serverListPanel_GO);
            serverListPanel_GO = null;
        }
    }
    private void DeactivateLobby()
    {
        if (clientLobbyPanel_GO != null)
        {
            clientLobbyPanel_GO.SetActive(false);
        }

    }
    private void DestroyLobby()
    {
        if (clientLobbyPanel_GO != null)
        {
            Destroy(clientLobbyPanel_GO);
            clientLobbyPanel_GO = null;
        }
    }
    [RPC]
    void UpdateClientPlayers(NetworkPlayer[] players)
    {
        // Relies on GameCanvas_GO, which only CreateServerList sets.
        GameCanvas_GO.BroadcastMessage("UpdatePlayers", players, SendMessageOptions.DontRequireReceiver);
    }
	void OnNetworkLoadedLevel()
    {
        // A disabled browser ignores the level-loaded message.
        if (enabled)
        {
            DeactivateLobby();
            GameObject.FindWithTag("Gravity").GetComponent<NetworkGravity>().UpdateAll();
        }
	}
	void OnDisconnectedFromServer() {

	}
}
