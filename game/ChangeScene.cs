using UnityEngine;

public class ChangeScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Loads the scene named "LAN".
	/// </summary>
	public void LoadNetworkTest(){
		Application.LoadLevel ("LAN");
	}
}
