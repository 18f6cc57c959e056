/*
 * Quits the application when QuitGame is called; Application.Quit does nothing inside the editor.
 */
using UnityEngine;

public class Quit : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

	public void QuitGame () {
		Application.Quit();
	}
}
