/*
 * Shows the winner's name under a fixed heading; the panel destroys itself on any level load.
 */
using UnityEngine;

public class WinnerPanel : MonoBehaviour {

	public UnityEngine.UI.Text winnerString;

	void Start () {
	
	}

	void Update () {
	
	}

	public void SetWinnerString (string s) {
		winnerString.text = "The Winner is:\n" + s;
	}

	void OnLevelWasLoaded () {
		GameObject.Destroy (this.gameObject);
	}
}
