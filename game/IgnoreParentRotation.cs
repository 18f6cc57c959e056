using UnityEngine;

public class IgnoreParentRotation : MonoBehaviour {
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Copies the main camera's world rotation each frame, so the parent's spin does not turn
		// this object.
		transform.rotation = Camera.main.transform.rotation;
	
	}
}
