using UnityEngine;

/// <summary>
/// Plays menu clips through the AudioSource that must sit on this same object.
/// </summary>
public class MenuSounds : MonoBehaviour {

	public AudioClip selectClip;
	public AudioClip blipSelectHighClip;

    public void PlaySelectClip()
    {
        // PlayOneShot lets clips overlap instead of cutting off a clip already playing.
        gameObject.GetComponent<AudioSource>().PlayOneShot(selectClip);
    }
    public void PlayBlipSelectHighClip()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(blipSelectHighClip);
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
