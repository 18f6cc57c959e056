/*
 * Raises this object by RiseAmount over RiseTime seconds after Start, moving it linearly, then
 * leaves it at the top.
 */
using UnityEngine;

public class logorise : MonoBehaviour {
    public float RiseAmount = 20;
    public float RiseTime = 2;

    Transform my_T;
    float time;
    Vector3 initialPos;
    Vector3 targetPos;

	// Use this for initialization
	void Start () {
        my_T = transform;
        initialPos = transform.position;
        targetPos = initialPos + new Vector3(0, RiseAmount, 0);
	}
	
	// Update is called once per frame
	void Update () {
        if (time < RiseTime)
        {
            time += Time.deltaTime;
            // Lerp clamps t at 1, so an overshoot on the last frame lands exactly on targetPos.
            // With the defaults, the object is halfway up, 10 units, after 1 second.
            my_T.position = Vector3.Lerp(initialPos, targetPos, time / RiseTime);
        }
	}
}
