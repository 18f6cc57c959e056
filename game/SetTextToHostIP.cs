/*
 * Shows the first connection's IP address in this Text, then disables itself; shows a placeholder
 * message until connected.
 */
using UnityEngine;

public class SetTextToHostIP : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
		UnityEngine.UI.Text uiText = gameObject.GetComponent<UnityEngine.UI.Text> ();

		if (Network.connections.Length != 0) {
						uiText.text = Network.connections [0].ipAddress;
						this.enabled = false;
				} else {
						uiText.text = "No Server Connection";
				}
	}
}
