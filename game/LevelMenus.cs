using UnityEngine;

public class LevelMenus : MonoBehaviour {

	GameObject PauseMenu_GO;
	GameObject WinMenu_GO;
	GameObject DescMenu_GO;
	bool MissionBegan = false;
	bool MissionActive = true;

	void Awake () {
		// The level opens frozen, behind the description menu, until BeginMission.
		Time.timeScale = 0f; //pause the physics engine until they choose to begin
		PauseMenu_GO = GameObject.FindWithTag ("PauseMenu");
		// The menus are found by tag before they are hidden, because FindWithTag cannot find
		// inactive objects.
		PauseMenu_GO.SetActive(false);
		WinMenu_GO = GameObject.FindWithTag ("WinMenu");
		WinMenu_GO.SetActive(false);
		DescMenu_GO = GameObject.FindWithTag ("DescMenu");
		DescMenu_GO.SetActive(true); //make sure its on at start
		Screen.showCursor = true;
	}
	// Update is called once per frame
	void Update () { //even if game is paused, update LateUpdate and Update are still called
		
		// Every Escape press flips the cursor, on top of whatever pause or begin action follows.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Screen.showCursor = !Screen.showCursor;}

		// Escape toggles pause only during a live mission, so pausing is not allowed after pass or
		// fail.
		if (MissionBegan && MissionActive && Input.GetKeyDown(KeyCode.Escape)){ //turn on pause menu
			PauseMenu_GO.SetActive(!PauseMenu_GO.activeSelf);
			if (Time.timeScale == 0f){Time.timeScale = 1f;} //undo pause
			else {Time.timeScale = 0f;} //pause
		}
		// Checked after the pause branch, so the Escape press that begins the mission does not
		// also pause it.
		if (!MissionBegan && Input.GetKeyDown (KeyCode.Escape)) { //if mission has not yet begun
			BeginMission();}
	}

	public void BeginMission(){
		MissionBegan = true; //make sure it doesnt come back up
		Time.timeScale = 1f; //start the game
		Destroy (DescMenu_GO);
		Screen.showCursor = false;
	}

	/// <summary>
	/// Freezes time and shows the win menu in place of the pause menu.
	/// </summary>
	public void MissionPass(){
		Time.timeScale = 0f;
		MissionActive = false;
		PauseMenu_GO.SetActive (false);
		WinMenu_GO.SetActive (true);
		Screen.showCursor = true;
	}

	/// <summary>
	/// Shows the pause menu as the fail screen; time keeps running so the explosion can play out.
	/// </summary>
	public void MissionFail (){
		MissionActive = false;
		PauseMenu_GO.SetActive (true);
		WinMenu_GO.SetActive (false);
		Screen.showCursor = true;
	}
}
