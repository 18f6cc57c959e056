/*
 * Swings the Z rotation sinusoidally around its starting angle, up to rotateMagnitude degrees
 * either way, once every rotatePeriod seconds.
 */
using UnityEngine;

public class RotateOscillateZ : MonoBehaviour {

	public float	rotateMagnitude		= 10.0f;
	public	float	rotatePeriod		= 10.0f;

	private	Transform	my_T;
	private	Vector3		rotateOffset;
	private	float		timeOffset;

	void Start () {
		my_T	= transform;
		rotateOffset	= my_T.eulerAngles;
		timeOffset		= Time.time;
	}

	void Update () {
		my_T.eulerAngles		= new Vector3 (rotateOffset.x, rotateOffset.y, ((rotateMagnitude) * Mathf.Sin ((Time.time - timeOffset) * (2.0f*Mathf.PI) / rotatePeriod)) + rotateOffset.z);
	}
}
