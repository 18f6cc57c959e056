using UnityEngine;

public class MP_SetShipButton : MonoBehaviour 
{
	Options GameOptions;
	Server Server_Script;

	// Use this for initialization
	void Start () {
		GameOptions = GameObject.FindWithTag("Options").GetComponent<Options>();
		Server_Script = GameObject.FindWithTag("Networking").GetComponent<Server>();
		}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Records the ship locally, then reports it to the server: by RPC from a client, or by a
	/// direct call on the host.
	/// </summary>
	public void SetShipByInt (int ship1)
	{
		// Start may not have run yet when a button fires, so Options and the Server are looked up
		// again here.
		if (GameOptions == null)
			GameOptions = GameObject.FindWithTag("Options").GetComponent<Options>();
		if (Server_Script == null)
			Server_Script = GameObject.FindWithTag("Networking").GetComponent<Server>();

		GameOptions.SetShip1(ship1);

		if (Network.isClient)
		{
			Server_Script.networkView.RPC ("PlayerShipIdentify", RPCMode.Server, GameOptions.GetMPUsername(), GameOptions.GetShip1());
		}
		else
			Server_Script.PlayerShipIdentify(GameOptions.GetMPUsername(), GameOptions.GetShip1());
	}
}
