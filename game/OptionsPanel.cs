using UnityEngine;

/// <summary>
/// Fills the options panel from the shared Options object; the Options GameObject must carry the
/// Options tag.
/// </summary>
public class OptionsPanel : MonoBehaviour {

	public UnityEngine.UI.Slider	volumeSlider;
	public UnityEngine.UI.Toggle	SPTWToggle;
	public UnityEngine.UI.Toggle 	MusicMute;
	public UnityEngine.UI.Toggle	Vsync;
	public UnityEngine.UI.Text		MPUsername;

	private Options	GameOptions;

	void Start () {
		GameOptions = GameObject.FindWithTag ("Options").GetComponent<Options> ();
		volumeSlider.value		= GameOptions.GetVolume ();
		SPTWToggle.isOn			= GameOptions.GetSPTrainingWheels ();
		MusicMute.isOn			= GameOptions.GetMusicMute ();
		Vsync.isOn				= GameOptions.GetVsync ();
		MPUsername.text			= GameOptions.GetMPUsername ();
	}
	
	//the SetVolumeSlider does not work without slashes on either side or parentheses on either side, for some reason, so this is a workaround
	//this function sets the volume GameObject to whatever is chosen by the user
	//takes float as argument
	public void SetVolumeSlider (float vol) {
		// Looked up again when needed because a slider callback can fire before Start has run.
		if (GameOptions == null) {
			GameOptions = GameObject.FindWithTag ("Options").GetComponent<Options> ();
		}
		GameOptions.SetVolume (vol);
	}

}
