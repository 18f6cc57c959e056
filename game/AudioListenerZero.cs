/*
 * Mutes all audio globally at scene start by zeroing listener volume.
 */
using UnityEngine;

public class AudioListenerZero : MonoBehaviour {

	void Start () {
		AudioListener.volume = 0f;
	}

	void Update () {
	
	}

}
