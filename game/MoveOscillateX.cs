using UnityEngine;

/// <summary>
/// Swings the object along x around its starting x, with amplitude magnitude and a cycle of period
/// seconds.
/// </summary>
public class MoveOscillateX : MonoBehaviour {
	private Transform my_T;
	public float period = 5.0f;
	public float magnitude = 2.0f;
	private float offset; // x pos
	private float timeOffset;
	// Use this for initialization
	void Start () {
		my_T = transform;
		// The centre is the start position, so moving the object at run time does not shift the
		// centre.
		offset = my_T.position.x;
		timeOffset = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		// Example: with period 5 and magnitude 2 it reaches offset+2 at 1.25 s. A period of 0
		// gives NaN.
		my_T.position = new Vector3(magnitude * Mathf.Sin( (Time.time - timeOffset) * 2 * Mathf.PI / period ) + offset, my_T.position.y, my_T.position.z );
	}
}
