using UnityEngine;

public class ClearPersistentData : MonoBehaviour
{

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Wipes every PlayerPrefs key, resets the in-memory single-player info, then recolours the
	/// ship buttons from the options as they now stand.
	/// </summary>
	public void ClearData(){
		PlayerPrefs.DeleteAll ();
		GameObject.FindWithTag ("SP_Info").GetComponent<SP_Info> ().ClearData ();
		foreach (ButtonShipSelectHelper bssh in FindObjectsOfType(typeof(ButtonShipSelectHelper)))
		{
			bssh.ColorBySelection();
		}
	}
}
