using UnityEngine;

/// <summary>
/// Loads settings from PlayerPrefs, pushes them to tagged UI, and saves every change straight away.
/// </summary>
public class Options : MonoBehaviour {

	//tweakable variables
	//music_mute is represented as an int in PlayerPrefs, so...
	//0 mutes the music, 1 has music on
	private float	volume			= 1.0f;
	/// <summary>
	/// Booleans are stored as ints: 0 is false and any other value is true.
	/// </summary>
	private int		sp_trainingWheels	= 1;
	private int		music_mute		= 0;
	private int		vsync			= 1;

	//multiplayer fields
	private	string	mp_username		= "Rocket Pilot";
	private int		ship1			= 1;
	private int		ship2			= 1;

	//for returning from single/multiplayer
	//hacky :O
	private	bool	mainMenuKickToSP;
	private bool	mainMenuKickToMP;

	void Awake () {
		float vol;
		int tw;
		int mm;
		int vs;
		string username;
		int s1, s2;

		//get values from playerprefs
		if (PlayerPrefs.HasKey ("Volume")) {
			vol	= PlayerPrefs.GetFloat ("Volume");
		} else {
			vol	= volume;
		}
		if (PlayerPrefs.HasKey ("SPTrainingWheels")) {
			tw	= PlayerPrefs.GetInt ("SPTrainingWheels");
		} else {
			tw	= sp_trainingWheels;
		}
		if (PlayerPrefs.HasKey ("MusicMute")) {
			mm	= PlayerPrefs.GetInt("MusicMute");
		} else {
			mm	= music_mute;
		}
		if (PlayerPrefs.HasKey ("Vsync")) {
			vs	= PlayerPrefs.GetInt("Vsync");
		} else {
			vs	= vsync;
		}
		if (PlayerPrefs.HasKey ("MPUsername")) {
			username	= PlayerPrefs.GetString ("MPUsername");
		} else {
			username	= mp_username;
		}
		if (PlayerPrefs.HasKey ("Ship1")) {
			s1	= PlayerPrefs.GetInt ("Ship1");
		} else {
			s1	= ship1;
		}
		if (PlayerPrefs.HasKey ("Ship2")) {
			s2	= PlayerPrefs.GetInt ("Ship2");
		} else {
			s2	= ship2;
		}

		//apply values to GameObject fields
		volume	= vol;
		// Saved values are applied without the clamps the Apply methods use, so an out-of-range
		// stored value gets through.
		AudioListener.volume = vol;

		sp_trainingWheels	= tw;
		music_mute	= mm;

		vsync		= vs;

		mp_username = username;
		ship1		= s1;
		ship2		= s2;

		//apply changes to everything else in the main menu

		//volume
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("VolumeSlider")) {
			go.GetComponent<UnityEngine.UI.Slider>().value = volume;
		}
		//sp tw toggle
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("SPTrainingWheels")) {
			// Only the toggles are set here; the Music object and QualitySettings are not updated
			// at startup.
			go.GetComponent<UnityEngine.UI.Toggle>().isOn = GetSPTrainingWheels ();
		}
		//music mute toggle
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("MusicMute")) {
			go.GetComponent<UnityEngine.UI.Toggle>().isOn = GetMusicMute ();
		}
		//v sync toggle
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Vsync")) {
			go.GetComponent<UnityEngine.UI.Toggle>().isOn = GetVsync ();
		}
		//multiplayer username place
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("MPUsername_T")) {
			UnityEngine.UI.Text uiText = go.GetComponent<UnityEngine.UI.Text>();
			uiText.text = mp_username;
		}
	}

	void Update () {
	
	}

	//getters
	public float GetVolume () {
		return volume;
	}
	public bool GetSPTrainingWheels () {
		if (sp_trainingWheels == 0) {
			return false;
		} else {
			return true;
		}
	}
	public bool GetMusicMute() {
		if (music_mute == 0) {
			return false;
		} else {
			return true;
		}
	}
	public bool GetVsync () {
		if (vsync == 0) {
			return false;
		} else {
			return true;
		}
	}
	public string GetMPUsername () {
		return mp_username;
	}
	public int GetShip1 () {
		return ship1;
	}
	public int GetShip2 () {
		return ship2;
	}

	//setters, these will call the Apply*; 
	//which applies any logic that needs to be done (e.g. check if volume is over 1 and set it equal to 1)
	//and then writes the value to the PlayerPrefs
	public void SetVolume (float vol) {
		volume = vol;
		ApplyVolume ();
	}
	public void SetSPTrainingWheels (bool sptw) {	
		if (sptw) {
			sp_trainingWheels = 1;
		} else {
			sp_trainingWheels = 0;
		}
		ApplySPTrainingWheels ();
	}
	public void SetMusicMute (bool mm) {
		if (mm) {
			music_mute = 1;
		} else {
			music_mute = 0;
		}
		ApplyMusicMute ();
	}
	public	void SetVsync (bool vs) {
		if (vs) {
			vsync = 1;
		} else {
			vsync = 0;
		}
		ApplyVsync ();
	}
	public void SetMPUsername (string un) {
		mp_username = un;
		ApplyMPUsername ();
	}
	public void SetShip1 (int val) {
		ship1 = val;
		ApplyShip1 ();
	}
	public void SetShip2 (int val) {
		ship2 = val;
		ApplyShip2 ();
	}
	//These two are related to kicking back to the main menu
	public void SetKickToSP () {
		mainMenuKickToSP = true;
		mainMenuKickToMP = false;
	}
	public void SetKickToMP () {
		mainMenuKickToSP = false;
		mainMenuKickToMP = true;
	}
	public bool IsKickToSP () {
		return mainMenuKickToSP;
	}
	public bool IsKickToMP () {
		return mainMenuKickToMP;
	}

	//function to change the game values to match the respective fields
	//first does any logic needed (e.g. check if volume is over 1 and set it equal to 1)
	//then sets all of the GameObjects with appropriate tag to match this new value
	//then puts it in the PlayerPrefs as persistent memory
	private	void ApplyVolume () {
		// Clamped to 0..1, for example 1.3 becomes 1.0 before it is applied and saved.
		if (volume > 1.0f) {
			volume = 1.0f;
		} else if (volume < 0.0f) {
			volume = 0.0f;
		}

		AudioListener.volume	= volume;
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("VolumeSlider")) {
			go.GetComponent<UnityEngine.UI.Slider>().value = volume;
		}

		PlayerPrefs.SetFloat ("Volume", volume);
	}
	private void ApplySPTrainingWheels () {
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("SPTrainingWheels")) {
			go.GetComponent<UnityEngine.UI.Toggle>().isOn = GetSPTrainingWheels ();
		}

		PlayerPrefs.SetInt ("SPTrainingWheels", sp_trainingWheels);
	}
	private void ApplyMusicMute () {
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("MusicMute")) {
			go.GetComponent<UnityEngine.UI.Toggle>().isOn = GetMusicMute ();
		}
		// The exception is swallowed so a scene with no tagged Music object still saves the
		// setting.
		try {
			GameObject.FindWithTag("Music").GetComponent<Music>().SetMute (GetMusicMute ());
		} catch {
			
		}
		PlayerPrefs.SetInt ("MusicMute", music_mute);
	}
	private void ApplyVsync () {
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Vsync")) {
			go.GetComponent<UnityEngine.UI.Toggle>().isOn = GetVsync ();
		}
		try {
			// vSyncCount 1 syncs to every vertical blank and 0 turns sync off.
			QualitySettings.vSyncCount = vsync;
		} catch {
		}
		PlayerPrefs.SetInt ("Vsync", vsync);
	}
	private void ApplyMPUsername () {
		// Names are cut to 20 characters, so a 25-character name keeps its first 20.
		if (mp_username.Length > 20) {
			mp_username	= mp_username.Substring(0,20);
		}
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("MPUsername_T")) {
			UnityEngine.UI.Text uiText = go.GetComponent<UnityEngine.UI.Text>();
			uiText.text = mp_username;
		}
		PlayerPrefs.SetString ("MPUsername", mp_username);
	}
	private void ApplyShip1 () {
		// Ship choice is clamped to 1..6, so 0 becomes 1 and 9 becomes 6.
		if (ship1 > 6) {
			ship1	= 6;
		} else if (ship1 < 1) {
			ship1 = 1;
		}

		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Ship1Slider")) {
			go.GetComponent<UnityEngine.UI.Slider>().value = ship1;
		}

		PlayerPrefs.SetInt ("Ship1", ship1);
	}
	private void ApplyShip2 () {
		if (ship2 > 6) {
			ship2	= 6;
		} else if (ship2 < 1) {
			ship2 = 1;
		}
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Ship2Slider")) {
			go.GetComponent<UnityEngine.UI.Slider>().value = ship2;
		}

		PlayerPrefs.SetInt ("Ship2", ship2);
	}
}
