using UnityEngine;
using UnityEngine.UI;

public class ButtonMPUsernameHelper : MonoBehaviour {

	private Options opts;

	// Use this for initialization
	void Start () {
		// Needs an object tagged "Options" in the scene, which Init creates if missing.
		opts = GameObject.FindWithTag("Options").GetComponent<Options>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Copies the current text of the object named "UsernameInput_Text" into the options; a rename
	/// of that object breaks this lookup.
	/// </summary>
	public void ChangeMPUsername(){
		opts.SetMPUsername(GameObject.Find("UsernameInput_Text").GetComponent<Text>().text);
	}
}
