/*
 * Shows the first connection's port in this Text, then disables itself; shows XXXX until
 * connected.
 */
using UnityEngine;

public class SetTextToHostPort : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		UnityEngine.UI.Text uiText = gameObject.GetComponent<UnityEngine.UI.Text> ();
		if (Network.connections.Length != 0) {
			uiText.text = Network.connections [0].port.ToString ();
			this.enabled = false;
		} else {
			uiText.text = "XXXX";
		}
	}
}
