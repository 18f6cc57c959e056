using UnityEngine;

public class NetworkShipFailIfOutOfSafeSpace : MonoBehaviour {

	NetworkPlayer np;

	public void AssignNetworkPlayer (NetworkPlayer nplayer)//provides the server with players as they reach Trigger edge
	{
		np = nplayer;
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// Only the server decides deaths; clients ignore the exit so a loss is not counted twice.
	/// </summary>
	void OnTriggerExit2D (Collider2D other)
	{
		if (other.tag == "safe_space" && Network.isServer)
		{
			// Looks the level up by object name, not by tag as Server does, so the scene object
			// must be named MP_Level.
			GameObject.Find("MP_Level").GetComponent<MP_Level>().PlayerDied(np);
			gameObject.GetComponent<NetworkRocket>().Explode();
		}
	}
}
