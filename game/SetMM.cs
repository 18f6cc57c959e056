using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Music mute toggle that passes the toggle state to Options.
/// </summary>
public class SetMM : MonoBehaviour {

	private Options opts;

    private Toggle my_To;

	// Use this for initialization
	void Start () {

		opts = GameObject.FindWithTag ("Options").GetComponent <Options>();

		my_To = GetComponent <Toggle>();

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// May be called by the toggle's change event before Start has run, so references are fetched
	/// here when still missing.
	/// </summary>
	public void ChangeMM()
	{
        // NEED TO DO THIS HERE BECAUSE AWAKE CALL ORDER OR SOMETHING
        if (opts == null)
		{
			opts = GameObject.FindWithTag ("Options").GetComponent <Options>();
		}

		if (my_To == null)
        {
            my_To = GetComponent<Toggle>();
        }

		opts.SetMusicMute (my_To.isOn);

	}

}
