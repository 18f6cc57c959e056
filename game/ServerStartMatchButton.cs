using UnityEngine;

public class ServerStartMatchButton : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void StartMatch ()
	{
		// Sent with no level argument, unlike LoadTestLevel and LoadSumoLevel, which pass a level
		// name.
		GameObject.Find("Networking").networkView.RPC("LoadLevel", RPCMode.AllBuffered);
	}
}
