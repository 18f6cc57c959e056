using UnityEngine;

/// <summary>
/// No behaviour; Escape is handled in SelectNetBehavior.Update.
/// </summary>
public class NetworkEscapeQuit : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
