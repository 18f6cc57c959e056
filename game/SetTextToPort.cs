/*
 * Sets this Text once, at Start, to the local player's network port.
 */
using UnityEngine;

public class SetTextToPort : MonoBehaviour {

	void Start () {
		UnityEngine.UI.Text uiText = gameObject.GetComponent<UnityEngine.UI.Text> ();
		uiText.text = Network.player.port.ToString ();
	}
	
	void Update () {
	}
}
