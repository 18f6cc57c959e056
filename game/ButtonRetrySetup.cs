using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ButtonRetrySetup : MonoBehaviour {

	void Awake ()
	{
		GetComponent<Button> ().onClick.AddListener (
			() =>
			{
				// Time scale survives a scene load, so without this the reloaded level would start
				// frozen.
				Time.timeScale = 1; //resume the physics simulation
				// Reloads whichever scene is currently loaded.
				Application.LoadLevel(Application.loadedLevelName); //reload level
			}
		);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
