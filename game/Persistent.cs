/*
 * Keeps this GameObject alive across scene loads, starting from its first Start.
 */
using UnityEngine;

public class Persistent : MonoBehaviour {

	void Start () {
		DontDestroyOnLoad (this.gameObject);
	}

	void Update () {
	}

}
