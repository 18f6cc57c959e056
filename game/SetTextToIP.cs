/*
 * Sets this Text once, at Start, to the local player's IP.
 */
using UnityEngine;

public class SetTextToIP : MonoBehaviour {

	void Start () {
		UnityEngine.UI.Text uiText = gameObject.GetComponent<UnityEngine.UI.Text> ();
		uiText.text = Network.player.ipAddress;
	}

	void Update () {
	}
}
