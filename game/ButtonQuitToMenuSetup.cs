using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ButtonQuitToMenuSetup : MonoBehaviour {
	
	/// <summary>
	/// Hooks the click in Awake so the listener exists before any click can arrive.
	/// </summary>
	void Awake ()
	{
		GetComponent<Button> ().onClick.AddListener (
			() => 
			{
				// Restore time scale first, since the level menus set it to zero and it carries
				// over into the next scene.
				Time.timeScale = 1; //resume the physics simulation
				Application.LoadLevel("main_menu"); //need to load the main menu
			}
		);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
