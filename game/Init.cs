/*
 * On Awake, spawns the options, single-player info and music prefabs only when no object with the
 * matching tag exists, avoiding duplicates on scene reload.
 */
using UnityEngine;

public class Init : MonoBehaviour {

	void Awake () {
		if (GameObject.FindWithTag ("Options") == null) {
			Instantiate (Resources.Load ("Prefabs/General/PersistentOptions"));
		}
		if (GameObject.FindWithTag ("SP_Info") == null) {
			Instantiate (Resources.Load ("Prefabs/General/PersistentSPInfo"));
		}
		if (GameObject.FindWithTag ("Music") == null) {
			Instantiate (Resources.Load ("Prefabs/General/PersistentMusic"));
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
