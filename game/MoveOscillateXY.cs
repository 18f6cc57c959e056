/*
 * Moves the object on a sine path around its starting position, with X and Y sharing one period
 * and X shifted by xyPeriodDiff radians; π/2 traces an ellipse, 0 a diagonal line.
 */
using UnityEngine;

public class MoveOscillateXY : MonoBehaviour {
	private Transform my_T;
	public float period = 5.0f;
	public float xMagnitude = 2.0f;
	public float yMagnitude = 2.0f;
    public float xyPeriodDiff;
	private float xOffset;
	private float yOffset;
	private float timeOffset;

	// Use this for initialization
	void Start () {
		my_T = transform;
		xOffset = my_T.position.x;
		yOffset = my_T.position.y;
		timeOffset = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		my_T.position = new Vector3(xMagnitude * Mathf.Sin( (Time.time - timeOffset) * 2 * Mathf.PI / period + xyPeriodDiff ) + xOffset, yMagnitude * Mathf.Sin( (Time.time - timeOffset) * 2 * Mathf.PI / period ) + yOffset, my_T.position.z );
	}
}
